namespace CraftingDead
{
    /// <summary>
    /// An NPC that leaves the player alone.
    /// </summary>
    public class CFriendlyNpc : CNpcBase
    {
    }
}
