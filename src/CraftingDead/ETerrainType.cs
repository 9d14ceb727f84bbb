namespace CraftingDead
{
    /// <summary>
    /// How the level generator builds the terrain: Dynamic keeps generating chunks around the
    /// player, Static builds a fixed area once.
    /// </summary>
    public enum ETerrainType
    {
        Static,
        Dynamic,
    }
}
