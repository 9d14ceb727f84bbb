// Stand-in for the input device behind Unity's Input: the host (or a test) feeds keys, axes and mouse buttons here.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class InputDevice
    {
        // Frames each key / axis is still to be held, counted down by Input.NextFrame().
        private static readonly Dictionary<KeyCode, int> keyFramesLeft = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, int> axisFramesLeft = new Dictionary<string, int>();
        private static readonly Dictionary<string, float> axisFed = new Dictionary<string, float>();

        // What the current frame reads.
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> fedAxisNames = new HashSet<string>();
        internal static Vector3 mousePosition;

        /// <summary>Holds the key in the next <paramref name="frames"/> frames (GetKeyDown in the first, GetKeyUp in the one after the last).</summary>
        public static void HoldKey(KeyCode key, int frames = 1)
        {
            if (key == KeyCode.None) return;
            int left;
            keyFramesLeft.TryGetValue(key, out left);
            keyFramesLeft[key] = Mathf.Max(left, frames);
        }

        /// <summary>Mouse button 0, 1, 2... is KeyCode.Mouse0 + button.</summary>
        public static void HoldMouse(int button, int frames = 1)
        {
            HoldKey(KeyCode.Mouse0 + button, frames);
        }

        /// <summary>GetAxis/GetAxisRaw(name) read the value in the next <paramref name="frames"/> frames.</summary>
        public static void SetAxis(string name, float value, int frames = 1)
        {
            axisFed[name] = value;
            axisFramesLeft[name] = frames;
            fedAxisNames.Add(name);
        }

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        /// <summary>Forgets everything fed (the host calls it between runs); also resets Cursor and Screen.</summary>
        internal static void ResetAll()
        {
            keyFramesLeft.Clear();
            axisFramesLeft.Clear();
            axisFed.Clear();
            held.Clear();
            heldBefore.Clear();
            axes.Clear();
            fedAxisNames.Clear();
            mousePosition = Vector3.zero;
            Cursor.Reset();
            Screen.Reset();
        }

        /// <summary>Moves to the next frame: what was fed before now reads as held.</summary>
        internal static void Advance()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
            held.Clear();
            foreach (KeyCode key in new List<KeyCode>(keyFramesLeft.Keys))
            {
                int left = keyFramesLeft[key];
                if (left > 0) held.Add(key);
                if (left <= 1) keyFramesLeft.Remove(key);
                else keyFramesLeft[key] = left - 1;
            }
            axes.Clear();
            foreach (string name in new List<string>(axisFramesLeft.Keys))
            {
                int left = axisFramesLeft[name];
                if (left > 0) axes[name] = axisFed[name];
                if (left <= 1)
                {
                    axisFramesLeft.Remove(name);
                    axisFed.Remove(name);
                }
                else axisFramesLeft[name] = left - 1;
            }
        }
    }
}
