namespace CraftingDead
{
    /// <summary>
    /// Anything a weapon, an arrow or an NPC can hurt: the player, NPCs and blocks.
    /// </summary>
    public interface IDamageable
    {
        /// <summary>
        /// Applies the hit; true when the target is dead (or destroyed) afterwards. The default
        /// of pInstantKill sits here, so callers through the interface may leave it out.
        /// </summary>
        bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false);
    }
}
