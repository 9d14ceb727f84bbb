using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Who dealt a hit: the attacker (for the pain indicator), the projectile if any, and the
    /// player it counts for. A class, so an arrow can keep one and change its attacker per shot.
    /// </summary>
    public class DamageSource
    {
        public Transform attacker;
        public Transform projectile;
        public CPlayerManager owner;

        public DamageSource(Transform pAttacker, CPlayerManager pOwner) : this(pAttacker, null, pOwner)
        {
        }

        public DamageSource(Transform pAttacker, Transform pProjectile, CPlayerManager pOwner)
        {
            attacker = pAttacker;
            projectile = pProjectile;
            owner = pOwner;
        }
    }
}
