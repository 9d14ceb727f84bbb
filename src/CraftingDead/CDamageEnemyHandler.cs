using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Damage handler of a living target (an NPC, and the player): arrows stick in it and blood
    /// shows.
    /// </summary>
    public class CDamageEnemyHandler : CDamageHandlerBase
    {
        public CDamageEnemyHandler()
        {
        }

        /// <summary>
        /// An NPC's health.
        /// </summary>
        public CDamageEnemyHandler(short pHealth, short pMaxHealth)
        {
            MaxHealth = pMaxHealth;
            Health = pHealth;
        }

        /// <summary>
        /// An NPC's hit: its health goes down, to 0 at the least.
        /// </summary>
        public void Hit(int pDamage)
        {
            Health = (short)Mathf.Max(0, Health - pDamage);
        }
    }
}
