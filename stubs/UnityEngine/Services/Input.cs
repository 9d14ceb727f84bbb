// Stand-in for Unity's Input: reads the keys, axes and mouse buttons that InputDevice was fed, with the default Input Manager set-up.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Unity's default Input Manager buttons.
        private static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
            { "Jump", new[] { KeyCode.Space } },
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter } },
            { "Cancel", new[] { KeyCode.Escape } },
        };

        // Unity's default key axes: negative keys, positive keys.
        private static readonly Dictionary<string, KeyCode[][]> keyAxes = new Dictionary<string, KeyCode[][]>
        {
            { "Horizontal", new[] { new[] { KeyCode.A, KeyCode.LeftArrow }, new[] { KeyCode.D, KeyCode.RightArrow } } },
            { "Vertical", new[] { new[] { KeyCode.S, KeyCode.DownArrow }, new[] { KeyCode.W, KeyCode.UpArrow } } },
        };

        private static readonly HashSet<string> fedOnlyAxes = new HashSet<string> { "Mouse X", "Mouse Y", "Mouse ScrollWheel" };

        private static Dictionary<string, KeyCode> keyNames;

        /// <summary>Called by the host at the start of every frame, after it fed the device.</summary>
        internal static void NextFrame()
        {
            InputDevice.Advance();
        }

        public static bool GetKey(KeyCode key) { return InputDevice.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return InputDevice.held.Contains(key) && !InputDevice.heldBefore.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !InputDevice.held.Contains(key) && InputDevice.heldBefore.Contains(key); }

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == null) throw new ArgumentNullException(nameof(axisName));
            float value;
            if (InputDevice.axes.TryGetValue(axisName, out value)) return value;
            KeyCode[][] sides;
            if (keyAxes.TryGetValue(axisName, out sides))
                return (Array.Exists(sides[1], GetKey) ? 1f : 0f) - (Array.Exists(sides[0], GetKey) ? 1f : 0f);
            KeyCode[] keys;
            if (buttons.TryGetValue(axisName, out keys)) return Array.Exists(keys, GetKey) ? 1f : 0f;
            // These mouse axes read 0 unless a value was fed through InputDevice.SetAxis, whereas
            // Unity reads them from the mouse's movement.
            if (fedOnlyAxes.Contains(axisName) || InputDevice.fedAxisNames.Contains(axisName)) return 0f;
            throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }
    }
}
