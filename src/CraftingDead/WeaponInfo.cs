namespace CraftingDead
{
    /// <summary>
    /// Stats of a weapon or a harmful block (CConfigWeapons), from which each hit is made.
    /// </summary>
    public class WeaponInfo
    {
        public int damage;
        public EWeaponType weaponType;
        public int damageToPlayer;

        public WeaponInfo(int pDamage, EWeaponType pWeaponType, int pDamageToPlayer = 0)
        {
            damage = pDamage;
            weaponType = pWeaponType;
            damageToPlayer = pDamageToPlayer;
        }

        /// <summary>
        /// A hit with no attacker (e.g. spikes); its source is still set, with a null attacker.
        /// </summary>
        public DamageInfo CreateDamageInfo()
        {
            return CreateDamageInfo(new DamageSource(null, null));
        }

        public DamageInfo CreateDamageInfo(DamageSource pSource)
        {
            DamageInfo damageInfo = new DamageInfo(damage, weaponType, damageToPlayer);
            damageInfo.source = pSource;
            return damageInfo;
        }
    }
}
