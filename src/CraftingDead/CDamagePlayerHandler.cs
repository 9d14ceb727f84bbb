using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The player's health, armour and food; it clamps the values it is given.
    /// </summary>
    public class CDamagePlayerHandler : CDamageEnemyHandler
    {
        /// <summary>
        /// Most food, and most armour (a percentage).
        /// </summary>
        private const int C_MAX = 100;

        private readonly bool unlimitedLives;

        public short Armor { get; private set; }
        public short Food { get; private set; }
        public bool Dead { get; private set; }
        public bool Alive { get; private set; }

        /// <summary>
        /// pUnlimitedLives outside survival.
        /// </summary>
        public CDamagePlayerHandler(short pFood, short pHealth, int pMaxHealth, short pArmor, bool pUnlimitedLives)
        {
            MaxHealth = (short)pMaxHealth;
            unlimitedLives = pUnlimitedLives;
            UpdateFood(pFood);
            UpdateArmor(pArmor);
            UpdateHealth(pHealth);
        }

        /// <summary>
        /// A hit: the armour takes its percentage off, e.g. 80 % armour leaves 2 of 10.
        /// </summary>
        public void Damage(DamageInfo pDamageInfo)
        {
            Damage(pDamageInfo.damage * (C_MAX - Armor) / C_MAX);
        }

        /// <summary>
        /// Plain damage (hunger, a fall), which armour does not stop.
        /// </summary>
        public void Damage(int pDamage)
        {
            UpdateHealth(Health - pDamage);
        }

        /// <summary>
        /// Clamped to 0..MaxHealth; with unlimited lives it stays at 1 at least, so the player
        /// never dies.
        /// </summary>
        public void UpdateHealth(int pHealth)
        {
            Health = (short)Mathf.Clamp(pHealth, unlimitedLives ? 1 : 0, MaxHealth);
            Dead = Health == 0;
            Alive = !Dead;
        }

        public void UpdateFood(int pFood)
        {
            Food = (short)Mathf.Clamp(pFood, 0, C_MAX);
        }

        public void UpdateArmor(int pArmor)
        {
            Armor = (short)Mathf.Clamp(pArmor, 0, C_MAX);
        }
    }
}
