namespace CraftingDead
{
    /// <summary>
    /// The touch controls of the first-person controller.
    /// </summary>
    public class CTouchController : CMonoBehaviour
    {
        /// <summary>
        /// The axes and buttons the touch controls set (CrossPlatformInputManager.SetAxis).
        /// </summary>
        private static readonly string[] axes = { "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Jump", "Fire1", "Fire2" };

        /// <summary>
        /// Lets go of every touch.
        /// </summary>
        public void Reset()
        {
            foreach (string axis in axes)
            {
                CrossPlatformInputManager.SetAxis(axis, 0f);
            }
        }
    }
}
