/*
 * Plays pooled blood particle effects at a hit position, but only when blood is enabled in
 * settings. Awake initialises the pool before any request is made. ShowBloodParticle is a
 * coroutine: it takes a large or small effect from the pool, moves it, restarts it, waits out its
 * main duration and then hands it back to the pool.
 */
namespace CraftingDead
{
    using System.Collections;
    using SolvoTix;
    using UnityEngine;

    public class CBloodParticleManager : CMonoBehaviour
    {
        #region structure
        [SerializeField]
        private CPoolControllerBase poolManager;
        #endregion
        #region methods
        private void Awake()
        {
            CAssert.AutoCheck(this);
            this.poolManager.Init();
        }

        /// <summary>
        /// This must be started as a coroutine. If blood is disabled, the iterator finishes without
        /// yielding.
        /// </summary>
        public IEnumerator ShowBloodParticle(Vector3 pPos, Vector3 pDir, bool pIsSmall = false)
        {
            if (CSingleton<CCraftingDead>.Instance.settings.BloodEnabled)
            {
                CBloodParticlePoolId blood;
                const int particleType = (int)EParticleType.Blood;
                const int smallType = (int)EParticleType.BloodSmall;

                if (pIsSmall)
                {
                    blood = this.poolManager.Get<CBloodParticlePoolId>(smallType, true);
                }
                else
                {
                    blood = this.poolManager.Get<CBloodParticlePoolId>(particleType, true);
                }

                var bloodParticle = blood.GetComponent<ParticleSystem>();

                blood.transform.position = pPos;
                // Stop and Clear remove particles left over from the pooled object's previous use,
                // so Play starts the effect fresh at the new position.
                bloodParticle.Stop();
                bloodParticle.Clear();
                bloodParticle.Play();
                // The object is kept out of the pool for one main duration of its particle system
                // before it is returned.
                yield return new WaitForSeconds(bloodParticle.main.duration);
                this.poolManager.Return(blood.gameObject, false);
            }
        }
        #endregion
    }
}
