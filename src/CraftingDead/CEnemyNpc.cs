namespace CraftingDead
{
    /// <summary>
    /// An NPC that attacks the player.
    /// </summary>
    public class CEnemyNpc : CNpcBase
    {
        /// <summary>
        /// False during the grace time after a start or respawn.
        /// </summary>
        public bool canAttackAtPlayer;
    }
}
