/*
 * Drives crosshair spread. AddImpulse pushes targetSize up, FixedUpdate pulls it back toward min
 * and eases currentSize after it, and the active crosshair is repositioned from currentSize on
 * each physics step. Init registers the serialized crosshairs in crosshairsDb by type id, runs
 * only once, and is called from both Awake and EnableCrosshair. One crosshair at a time is held in
 * CurrentActive.
 */
namespace SolvoTix
{
    using System.Collections.Generic;
    using UnityEngine;

    public class CCrosshairController : CExtendedMonoBehaviour
    {
        [SerializeField, Tooltip("Pole objektů crosshairů")]
        private CCrosshairBase[] crosshairs;
        [Tooltip("Rychlost zmenšování"), SerializeField]
        protected float decreseSpeed;
        [Tooltip("Rychlost zvětšování"), SerializeField]
        protected float increaseSpeed;
        [Tooltip("Maximální povolený rozptyl"), SerializeField]
        protected float maxRecoil;
        private Dictionary<int, CCrosshairBase> crosshairsDb = new Dictionary<int, CCrosshairBase>();
        private bool isInited;
        private float targetSize;
        private float currentSize;
        private float min;

        /// <summary>
        /// The target is clamped to 0..maxRecoil, so target 0.8 with force 0.5 and maxRecoil 1
        /// gives 1. The returned value is currentSize from before this impulse takes effect.
        /// </summary>
        public float AddImpulse(float pForce)
        {
            this.targetSize = Mathf.Clamp(this.targetSize + pForce, 0f, this.maxRecoil);
            return this.currentSize;
        }

        private void Awake()
        {
            if ((this.crosshairs.Length == 0) || (this.crosshairs == null))
            {
                UnityEngine.Debug.LogError("Je nunté vyplnit alespon jeden crosshair - CCrosshairDefault.cs");
            }
            this.Init();
        }

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime is the fixed step. The target decays toward min at
        /// decreseSpeed while currentSize follows it at increaseSpeed, so a kick grows and then
        /// shrinks smoothly.
        /// </summary>
        private void FixedUpdate()
        {
            this.targetSize = Mathf.Lerp(this.targetSize, this.min, Time.deltaTime * this.decreseSpeed);
            this.currentSize = Mathf.Lerp(this.currentSize, this.targetSize, Time.deltaTime * this.increaseSpeed);
            // Unity's object test is false for both null and destroyed objects.
            if (this.CurrentActive)
            {
                this.CurrentActive.UpdatePosition(this.currentSize);
            }
        }

        /// <summary>
        /// A known id hides the previous crosshair and shows the new one. An unknown id hides the
        /// current one but leaves CurrentActive pointing at it, so it still receives the minimum
        /// spread and SetCrossharActive can show it again.
        /// </summary>
        public void EnableCrosshair(int pCrosshairId)
        {
            this.Init();
            CCrosshairBase crosshair;
            if (this.crosshairsDb.TryGetValue(pCrosshairId, out crosshair))
            {
                if (this.CurrentActive)
                {
                    this.CurrentActive.SetActivaState(false);
                }
                this.CurrentActive = crosshair;
                this.CurrentActive.SetActivaState(true);
            }
            else if (this.CurrentActive)
            {
                this.CurrentActive.SetActivaState(false);
            }
            if (this.CurrentActive)
            {
                this.CurrentActive.SetMinSpread(this.min);
            }
        }

        public float? GetCrosshairSpread(int pCrosshairId)
        {
            CCrosshairBase crosshair;
            if (this.crosshairsDb.TryGetValue(pCrosshairId, out crosshair))
            {
                return crosshair.GetSpread();
            }
            return null;
        }

        public CCrosshairBase[] GetCrosshairs()
        {
            return this.crosshairs;
        }

        public void Init()
        {
            if (!this.isInited)
            {
                this.isInited = true;
                for (int i = 0; i < this.crosshairs.Length; i++)
                {
                    this.crosshairs[i].Init();
                    // Each type id must be unique, because Dictionary.Add throws on a repeated
                    // key.
                    this.crosshairsDb.Add(this.crosshairs[i].GetCrosshairType(), this.crosshairs[i]);
                }
            }
        }

        public void SetCrossharActive(bool pState)
        {
            if (this.CurrentActive)
            {
                this.CurrentActive.SetActivaState(pState);
            }
        }

        public void SetMinimumSpread(float pMin)
        {
            this.min = pMin;
            // Before any crosshair is enabled, EnableCrosshair applies the minimum later.
            if (this.CurrentActive)
            {
                this.CurrentActive.SetMinSpread(pMin);
            }
        }

        public CCrosshairBase CurrentActive { get; private set; }
    }
}
