/*
 * Keeps one weapon model active at a time, chosen by the held item's weapon material, and sets the
 * material on bow models. SwitchType looks up the material's model index, swaps the active model
 * only when that index changes, and re-textures the model on every call for a bow type.
 */
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CWeaponController : CMonoBehaviour
    {
        [Tooltip("Povinne. Zbrane daneho typu")]
        [SerializeField] private GameObject[] weapons;

        /// <summary>
        /// Material to the index of its model in weapons: the sword (iron), the bow (wood).
        /// </summary>
        private readonly Dictionary<EWeaponMaterial, int> indexTable = new Dictionary<EWeaponMaterial, int> { { EWeaponMaterial.Iron, 0 }, { EWeaponMaterial.Wood, 1 } };

        /// <summary>
        /// -1 means no model has been shown yet; GetAnimator then returns null.
        /// </summary>
        private int actualIndex = -1;


        private void Awake()
        {
            CAssert.AutoCheck(this);
        }
        #region PUBLIC_METHODS
        public Animator GetAnimator()
        {
            return this.actualIndex == -1 ? null : this.weapons[this.actualIndex].GetComponent<Animator>();
        }

        public void SwitchType(EBlockType pWeaponType)
        {
            EWeaponMaterial newWeaponMaterial = CConfigBlocks.GetWeaponType(pWeaponType);
            int newIndex;
            // A material missing from indexTable leaves newIndex at 0, so it shows the first
            // model.
            indexTable.TryGetValue(newWeaponMaterial, out newIndex);

            if (actualIndex != newIndex)
            {

                if (actualIndex != -1)
                {
                    weapons[actualIndex].SetActive(false);
                }
                weapons[newIndex].SetActive(true);
                actualIndex = newIndex;
            }

            // Runs even when the model didn't change, so the bow's UV offset follows the new
            // material.
            if (CConfigWeapons.IsWeaponType(pWeaponType, EWeaponType.Bow))
            {
                weapons[newIndex].GetComponent<CWeapon2>().Init(newWeaponMaterial);
            }
                
        }
        #endregion
    }
}
