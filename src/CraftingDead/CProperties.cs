namespace CraftingDead
{
    /// <summary>
    /// Facts about how the game runs.
    /// </summary>
    public static class CProperties
    {
        /// <summary>
        /// True only in the editor outside play mode; the game always runs in play mode.
        /// </summary>
        public static bool runningInEditMode = false;
    }
}
