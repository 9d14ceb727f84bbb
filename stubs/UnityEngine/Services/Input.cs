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
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool GetButton(string buttonName) { return Array.Exists(ButtonKeys(buttonName), GetKey); }

        public static bool GetButtonDown(string buttonName)
        {
            KeyCode[] keys = ButtonKeys(buttonName);
            return Array.Exists(keys, GetKeyDown) && !Array.Exists(keys, k => InputDevice.heldBefore.Contains(k));
        }

        public static bool GetButtonUp(string buttonName)
        {
            KeyCode[] keys = ButtonKeys(buttonName);
            return Array.Exists(keys, GetKeyUp) && !Array.Exists(keys, GetKey);
        }

        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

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
            if (fedOnlyAxes.Contains(axisName) || InputDevice.fedAxisNames.Contains(axisName)) return 0f;
            throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }

        public static Vector3 mousePosition { get { return InputDevice.mousePosition; } }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, GetAxisRaw("Mouse ScrollWheel")); } }
        public static bool mousePresent { get { return true; } }
        public static bool anyKey { get { return InputDevice.held.Count > 0; } }

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode key in InputDevice.held)
                    if (!InputDevice.heldBefore.Contains(key)) return true;
                return false;
            }
        }

        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool compensateSensors { get; set; } = true;
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        private static KeyCode[] ButtonKeys(string buttonName)
        {
            if (buttonName == null) throw new ArgumentNullException(nameof(buttonName));
            KeyCode[] keys;
            if (buttons.TryGetValue(buttonName, out keys)) return keys;
            KeyCode[][] sides;
            if (keyAxes.TryGetValue(buttonName, out sides)) return Concat(sides[0], sides[1]);
            throw new ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }

        private static KeyCode[] Concat(KeyCode[] a, KeyCode[] b)
        {
            var all = new KeyCode[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }

        /// <summary>Unity's key names, as in Input.GetKey("left shift").</summary>
        private static KeyCode KeyFromName(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (keyNames == null) keyNames = BuildKeyNames();
            KeyCode key;
            if (keyNames.TryGetValue(name, out key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        private static Dictionary<string, KeyCode> BuildKeyNames()
        {
            var names = new Dictionary<string, KeyCode>();
            for (char c = 'a'; c <= 'z'; c++) names[c.ToString()] = KeyCode.A + (c - 'a');
            for (int i = 0; i <= 9; i++)
            {
                names[i.ToString()] = KeyCode.Alpha0 + i;
                names["[" + i + "]"] = KeyCode.Keypad0 + i;
            }
            for (int i = 1; i <= 15; i++) names["f" + i] = KeyCode.F1 + (i - 1);
            for (int i = 0; i <= 6; i++) names["mouse " + i] = KeyCode.Mouse0 + i;
            for (int i = 0; i <= 19; i++) names["joystick button " + i] = KeyCode.JoystickButton0 + i;
            foreach (char c in "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~") names[c.ToString()] = (KeyCode)c;
            names["[.]"] = KeyCode.KeypadPeriod;
            names["[/]"] = KeyCode.KeypadDivide;
            names["[*]"] = KeyCode.KeypadMultiply;
            names["[-]"] = KeyCode.KeypadMinus;
            names["[+]"] = KeyCode.KeypadPlus;
            names["enter"] = KeyCode.KeypadEnter;
            names["equals"] = KeyCode.KeypadEquals;
            names["backspace"] = KeyCode.Backspace;
            names["tab"] = KeyCode.Tab;
            names["clear"] = KeyCode.Clear;
            names["return"] = KeyCode.Return;
            names["pause"] = KeyCode.Pause;
            names["escape"] = KeyCode.Escape;
            names["space"] = KeyCode.Space;
            names["delete"] = KeyCode.Delete;
            names["up"] = KeyCode.UpArrow;
            names["down"] = KeyCode.DownArrow;
            names["right"] = KeyCode.RightArrow;
            names["left"] = KeyCode.LeftArrow;
            names["insert"] = KeyCode.Insert;
            names["home"] = KeyCode.Home;
            names["end"] = KeyCode.End;
            names["page up"] = KeyCode.PageUp;
            names["page down"] = KeyCode.PageDown;
            names["numlock"] = KeyCode.Numlock;
            names["caps lock"] = KeyCode.CapsLock;
            names["scroll lock"] = KeyCode.ScrollLock;
            names["right shift"] = KeyCode.RightShift;
            names["left shift"] = KeyCode.LeftShift;
            names["right ctrl"] = KeyCode.RightControl;
            names["left ctrl"] = KeyCode.LeftControl;
            names["right alt"] = KeyCode.RightAlt;
            names["left alt"] = KeyCode.LeftAlt;
            names["right cmd"] = KeyCode.RightCommand;
            names["left cmd"] = KeyCode.LeftCommand;
            names["left super"] = KeyCode.LeftWindows;
            names["right super"] = KeyCode.RightWindows;
            names["alt gr"] = KeyCode.AltGr;
            names["help"] = KeyCode.Help;
            names["print screen"] = KeyCode.Print;
            names["sys req"] = KeyCode.SysReq;
            names["break"] = KeyCode.Break;
            names["menu"] = KeyCode.Menu;
            return names;
        }
    }
}
