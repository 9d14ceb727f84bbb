using System;

namespace CraftingDead
{
    /// <summary>
    /// Input from either the touch controls or the keyboard and mouse.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        /// <summary>
        /// pMobile reads the touch controls, else the keyboard and mouse.
        /// </summary>
        public static void SetPlatform(bool pMobile)
        {
            throw new NotImplementedException();
        }
    }
}
