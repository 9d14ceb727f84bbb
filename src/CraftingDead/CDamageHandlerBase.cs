namespace CraftingDead
{
    /// <summary>
    /// Health of something that takes damage (a block, an NPC, the player).
    /// </summary>
    public class CDamageHandlerBase
    {
        public short Health { get; protected set; }
        public short MaxHealth { get; protected set; }
    }
}
