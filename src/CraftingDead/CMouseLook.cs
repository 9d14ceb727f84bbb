using System;

namespace CraftingDead
{
    /// <summary>
    /// Turns the player and the camera by the mouse or the touch drag.
    /// </summary>
    [Serializable]
    public class CMouseLook
    {
        public float XSensitivity;
        public float YSensitivity;
    }
}
