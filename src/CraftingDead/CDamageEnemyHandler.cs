namespace CraftingDead
{
    /// <summary>
    /// Damage handler of a living target (an NPC, and the player): arrows stick in it and blood
    /// shows.
    /// </summary>
    public class CDamageEnemyHandler : CDamageHandlerBase
    {
    }
}
