using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Input from either the touch controls or the keyboard and mouse.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        private static bool mobile;

        /// <summary>
        /// The touch controls' axes and buttons (1 held, 0 not).
        /// </summary>
        private static readonly Dictionary<string, float> touchAxes = new Dictionary<string, float>();

        /// <summary>
        /// pMobile reads the touch controls, else the keyboard and mouse.
        /// </summary>
        public static void SetPlatform(bool pMobile)
        {
            mobile = pMobile;
            touchAxes.Clear();
        }

        /// <summary>
        /// The touch controls set their axes and buttons here.
        /// </summary>
        public static void SetAxis(string pName, float pValue)
        {
            touchAxes[pName] = pValue;
        }

        /// <summary>
        /// An axis (Horizontal, Vertical, Mouse X...) or a button (1 held).
        /// </summary>
        public static float GetAxis(string pName)
        {
            if (!mobile)
                return Input.GetAxisRaw(pName);

            float value;
            touchAxes.TryGetValue(pName, out value);
            return value;
        }

        public static bool GetButton(string pName)
        {
            return GetAxis(pName) != 0f;
        }
    }
}
