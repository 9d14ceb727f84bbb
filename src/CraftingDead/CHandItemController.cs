using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The held item's model and its animations.
    /// </summary>
    public class CHandItemController : CMonoBehaviour
    {
        [SerializeField, Tooltip("Povinne. Modely zbrani v ruce")]
        private CWeaponController weaponController;

        /// <summary>
        /// Shows the model of a held weapon (chosen by its material); no model for the rest.
        /// </summary>
        public void SetItem(EBlockType pType)
        {
            bool weapon = CConfigBlocks.GetWeaponType(pType) != EWeaponMaterial.None;
            weaponController.gameObject.SetActive(weapon);
            if (weapon)
            {
                weaponController.SwitchType(pType);
            }
        }

        /// <summary>
        /// The weapon's attack animation plays while pAttack; its events call the hand
        /// (CWeapon, CWeapon2).
        /// </summary>
        public void SetAttack(bool pAttack)
        {
            Animator animator = weaponController.GetAnimator();
            if (animator != null)
            {
                animator.SetBool("attack", pAttack);
            }
        }

        public void PauseWeaponAnimation()
        {
            SetSpeed(0f);
        }

        public void ResumeWeaponAnimation()
        {
            SetSpeed(1f);
        }

        private void SetSpeed(float pSpeed)
        {
            Animator animator = weaponController.GetAnimator();
            if (animator != null)
            {
                animator.speed = pSpeed;
            }
        }
    }
}
