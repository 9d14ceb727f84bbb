/*
 * Base for crosshairs built from CCrosshairPart pieces that slide outward along their own right
 * axis as spread grows. Init caches each part's rest position and must run before UpdatePosition.
 * The controller sets the minimum offset and then pushes the current spread on each physics step.
 * Subclasses supply the integer type id the controller uses to look them up.
 */
namespace SolvoTix
{
    using System;
    using UnityEngine;

    public abstract class CCrosshairBase : CExtendedMonoBehaviour
    {
        [SerializeField, Tooltip("Prvky ze kterých se crosshair skládá")]
        private CCrosshairPart[] parts;
        [SerializeField, Tooltip("Vzdálenost rozptylu crosshairu")]
        private float visualSpreadModificator;
        private float min;

        public abstract int GetCrosshairType();
        public abstract Type GetCrosshairEnumType();
        public float GetSpread()
        {
            return this.visualSpreadModificator;
        }

        public void Init()
        {
            for (int i = 0; i < this.parts.Length; i++)
            {
                this.parts[i].Init();
            }
        }

        public void SetMinSpread(float pMin)
        {
            // Scales the controller's raw minimum into UI units, so pMin 0.2 gives an offset of
            // 10.
            this.min = pMin * 50f;
        }

        public void UpdatePosition(float pReliativePosition)
        {
            for (int i = 0; i < this.parts.Length; i++)
            {
                RectTransform rect = this.parts[i].rect;
                // The offset is min plus spread times visualSpreadModificator, along each part's
                // own rect.right, so parts rotated differently move apart. Example: min 10, spread
                // 0.5 and modificator 40 move a part 30 units from rest.
                rect.localPosition = this.parts[i].defaultPosition + (rect.right * this.min) + (rect.right * (pReliativePosition * this.visualSpreadModificator));
            }
        }

        public virtual void SetActivaState(bool pState)
        {
            this.gObject.SetActive(pState);
        }
    }
}
