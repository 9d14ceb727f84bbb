/*
 * Shifts the UVs of an optional mesh by this weapon's atlas offset once in Awake, then only
 * forwards Attack and EnableDamage calls to the hand picker.
 */
using SolvoTix;
using JetBrains.Annotations;
using UnityEngine;

namespace CraftingDead
{
    public class CWeapon : CMonoBehaviour
    {
        [Tooltip("Pokud je model sdileny pouze s offsetovanim, pak hodit referenci z decka")]
        [SerializeField, CanBeNull] private MeshFilter meshFilter;

        [Tooltip("Offset v texture AtlasTools")]
        [SerializeField] private Vector2 offsetUV;

        private CHandPicker handPicker;

        private void Awake()
        {
            handPicker = CSingleton<CGameController>.Instance.handPicker;
            
            if (this.meshFilter != null)
            {
                // Converts the offset from atlas cells into UV units, so (2, 3) becomes (0.25,
                // 0.375).
                offsetUV *= 0.125f;

                // MeshFilter.mesh gives this filter its own mesh instance, so the shift stays off
                // the shared asset.
                var uvs = meshFilter.mesh.uv;

                for (int i = uvs.Length; --i >= 0;)
                {
                    uvs[i] += this.offsetUV;
                }

                meshFilter.mesh.uv = uvs;
            }
        }
        #region UNITY_EVENTS
        public void Attack()
        {
            handPicker.Attack();
        }

        public void EnableDamage()
        {
            handPicker.EnableDamage();
        }
        #endregion
    }
}
