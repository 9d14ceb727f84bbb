using System;

namespace CraftingDead
{
    /// <summary>
    /// The player's health, armour and food; it clamps the values it is given.
    /// </summary>
    public class CDamagePlayerHandler : CDamageEnemyHandler
    {
        public short Armor { get; private set; }
        public short Food { get; private set; }
        public bool Dead { get; private set; }
        public bool Alive { get; private set; }

        /// <summary>
        /// pUnlimitedLives outside survival.
        /// </summary>
        public CDamagePlayerHandler(short pFood, short pHealth, int pMaxHealth, short pArmor, bool pUnlimitedLives)
        {
            throw new NotImplementedException();
        }

        public void Damage(DamageInfo pDamageInfo)
        {
            throw new NotImplementedException();
        }

        public void Damage(int pDamage)
        {
            throw new NotImplementedException();
        }

        public void UpdateHealth(int pHealth)
        {
            throw new NotImplementedException();
        }

        public void UpdateFood(int pFood)
        {
            throw new NotImplementedException();
        }

        public void UpdateArmor(int pArmor)
        {
            throw new NotImplementedException();
        }
    }
}
