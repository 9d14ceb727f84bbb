using SolvoTix;
using JetBrains.Annotations;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Weapon with one model per material type; Init moves the UVs from the current material cell
    /// to the new one by adding the difference of offsets.
    /// </summary>
    public class CWeapon2 : CMonoBehaviour
    {
        [Tooltip("Pokud je model sdileny pouze s offsetovanim, pak hodit referenci z decka"), SerializeField, CanBeNull]
        private SkinnedMeshRenderer meshRenderer;

        [SerializeField, Tooltip("Pozice UV v texture AtlasTools pro vsechny typy zbrane")]
        private Vector2[] offsetUV;

        [Tooltip("Pokud je druhy model sdileny pouze s offsetovanim, pak hodit referenci z decka"), SerializeField, CanBeNull]
        private MeshFilter meshFilter2;

        [Tooltip("Offset v texture AtlasTools pro druhy mesh filter"), SerializeField]
        private Vector2[] offsetUV2;

        private int activeMaterial;
        private CHandPicker handPicker;

        private void Awake()
        {
            handPicker = CSingleton<CGameController>.Instance.handPicker;
            this.activeMaterial = 0;

            //texture atlas je 8x8
            int count = this.offsetUV.Length;
            for (int i = 0; i < count; i++)
            {
                // Both arrays are scaled by one count, so offsetUV2 must be at least as long as
                // offsetUV, and both need an entry for every EWeaponMaterial value.
                this.offsetUV[i] *= 0.125f;
                this.offsetUV2[i] *= 0.125f;
            }
        }

        private void OnDestroy()
        {
            // sharedMesh is the asset itself, so the offset Init added (relative to material 0) is
            // removed on destroy to leave the mesh in its starting layout.
            if (this.meshRenderer != null)
            {
                var uvs = meshRenderer.sharedMesh.uv;

                for (int i = uvs.Length; --i >= 0;)
                {
                    uvs[i] -= this.offsetUV[this.activeMaterial] - this.offsetUV[0];
                }
                this.meshRenderer.sharedMesh.uv = uvs;            // Textura zustane, jen se preusporada puvodni rozlozeni trojuhelniku
            }
        }

        public void Init(EWeaponMaterial pWeaponMaterial)
        {
            // The material value is used directly as an index into both offset arrays.
            int newActiveMaterial = (byte)pWeaponMaterial;
            // Only the difference is applied because the mesh still holds the previous material's
            // offset; starting from material 0 in Awake keeps this sum correct.
            Vector2 offsetAdvance = offsetUV[newActiveMaterial] - offsetUV[activeMaterial];

            if (this.meshRenderer != null)
            {
                var uvs = meshRenderer.sharedMesh.uv;

                for (int i = uvs.Length; --i >= 0;)
                {
                    uvs[i] += offsetAdvance;
                }
                this.meshRenderer.sharedMesh.uv = uvs;            // Textura zustane, jen se preusporada puvodni rozlozeni trojuhelniku
            }

            
            offsetAdvance = offsetUV2[newActiveMaterial] - offsetUV2[activeMaterial];

            //tady se meni i mesh, ale pokud se tohle taka pouziva i v jinych skriptech,
            //pak si bacha aby jsi u druheho meshe neovlivnil ten samy mesh
            if (this.meshFilter2 != null)
            {
                // Reading mesh here works on this filter's own copy, unlike the shared mesh of the
                // renderer above.
                var uvs = meshFilter2.mesh.uv;

                for (int i = uvs.Length; --i >= 0;)
                {
                    uvs[i] += offsetAdvance;
                }

                meshFilter2.mesh.uv = uvs;
            }
            // Must be set last, because both deltas above are taken from the previous material.
            this.activeMaterial = newActiveMaterial;
        }

        #region UNITY_EVENTS
        public void Attack()
        {
            handPicker.Attack();
        }

        public void Shoot()
        {
            handPicker.Shoot(offsetUV2[this.activeMaterial]);
        }

        public void ResetBow()
        {
            handPicker.ResetBow();
        }
        
        public void EnableDamage()
        {
            handPicker.EnableDamage();
        }
        #endregion
    }
}
