namespace CraftingDead
{
    /// <summary>
    /// Ambient sounds played when the day or the night starts.
    /// </summary>
    public enum EAmbientSound
    {
        DayStart,
        NightStart,
    }
}
