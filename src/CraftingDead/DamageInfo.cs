namespace CraftingDead
{
    /// <summary>
    /// One hit. A class: the player's GetDamage overwrites damage with damageToPlayer on the
    /// caller's object.
    /// </summary>
    public class DamageInfo
    {
        public int damage;
        public EWeaponType weaponType;

        /// <summary>
        /// When above 0, the damage the player takes instead of damage.
        /// </summary>
        public int damageToPlayer;

        public DamageSource source;

        public DamageInfo(int pDamage, EWeaponType pWeaponType, int pDamageToPlayer)
        {
            damage = pDamage;
            weaponType = pWeaponType;
            damageToPlayer = pDamageToPlayer;
        }
    }
}
