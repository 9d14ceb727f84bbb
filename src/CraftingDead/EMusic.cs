namespace CraftingDead
{
    /// <summary>
    /// Background music (CSoundManager.PlayMusic).
    /// </summary>
    public enum EMusic
    {
        Day,
        Night,
    }
}
