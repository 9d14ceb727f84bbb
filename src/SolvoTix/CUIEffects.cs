/*
 * Plays up to two optional UI effects when CallParticleEffect is invoked. The first is a
 * ParticleSystem started after a delay. The second is, for each configured ParticleType, a burst
 * of pooled copies of an Image that LeanTween flies from a start transform to an end transform.
 * Awake creates one pool list per ParticleType, and Start fills each pool with inactive copies if
 * tween particles are enabled. On each call, every type runs in its own coroutine after its own
 * delay, tops its pool up to the configured number of idle copies and launches them. Completion
 * callbacks hide copies and mark them idle, so overlapping calls grow a pool rather than reuse
 * busy copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix {
    public class CUIEffects : CExtendedMonoBehaviour {
        
        #region inspectorVariables
        
        /// <summary>
        /// When true, Awake asserts that particleSystemEffect is assigned and CallParticleEffect
        /// plays it.
        /// </summary>
        [Header("1. Particle system")]
        [Space(10)]
        [Tooltip("Nepovinne! Play particle system - if it is true it will be played - implicit false")]
        [SerializeField]
        private bool playParticleSystem;
        [Tooltip("Nepovinne! Particle system reference")]
        [SerializeField]
        private ParticleSystem particleSystemEffect;
        /// <summary>
        /// Seconds waited before the particle system object is activated and run.
        /// </summary>
        [Space(10)]
        [Tooltip("Nepovinne! Play particle system - with delay")]
        [SerializeField]
        private float delayParticleSystem;
        
        /// <summary>
        /// When true, Start builds the pools and CallParticleEffect launches each ParticleType.
        /// </summary>
        [Header("2. Tween Particles")]
        [Tooltip("Nepovinne! Play tween effect - if it is true it will be played - implicit false")]
        [SerializeField]
        private bool playTweenParticles;
        [SerializeField]
        private ParticleType[] particleTypes;
        /// <summary>
        /// Passed to ParticleSystem.Simulate in PlayParticleSystemWithDelay.
        /// </summary>
        [Tooltip("Nepovinne! Time of particle simulation")]
        [SerializeField]
        private float particleSimulationTime = 1f;
        
        #endregion

        /// <summary>
        /// One list per entry of particleTypes, in the same order, so index i of one belongs to
        /// index i of the other; the lists only grow.
        /// </summary>
        private List<Particle>[] listForEachParticleType;
        
        #region effect enum

        /// <summary>
        /// Selects the motion in PlayTweenParticlesWithDelay; none still tops up the pool but
        /// launches nothing.
        /// </summary>
        private enum Effect
        {
            none,
            tweenStraight,
            tweenExplosionThanStraight
        }

        #endregion

        #region ParticleType class

        /// <summary>
        /// Inspector setup of one pooled effect: which Image is copied, how many copies, where they
        /// are parented, the start and end transforms with world offsets, the motion, its duration
        /// and the start delay.
        /// </summary>
        [System.Serializable]
        private class ParticleType
        {
            [SerializeField]
            [Tooltip("Povinné! One of objects to pool ")]
            private Image sourceImageToPool;
            /// <summary>
            /// Used both as the initial pool size and as the most copies launched per call.
            /// </summary>
            [SerializeField]
            [Space(10)]
            [Tooltip("Povinné! Size of pool for this particle ")]
            private int localPoolSize;
            [Tooltip("Povinné! Beginning position ")]
            [SerializeField]
            [Space(10)]
            private Transform fromPosition;
            [Tooltip("Povinné! Beginning position offset")]
            [SerializeField]
            [Space(10)]
            private Vector3 beginningOffset = Vector3.zero;
            [Tooltip("Povinné! End position ")]
            [SerializeField]
            [Space(10)]
            private Transform toPosition;
            [Tooltip("Povinné! End position offset")]
            [SerializeField]
            [Space(10)]
            private Vector3 destinationOffset = Vector3.zero;
            /// <summary>
            /// Parent transform for every instantiated copy.
            /// </summary>
            [SerializeField]
            [Space(10)]
            [Tooltip("Povinné! Holder")]
            private GameObject particlesHolder;
            [Tooltip("Povinné! - implicit -> Effect.none")]
            [SerializeField]
            [Space(10)]
            private Effect tweenEffect;
            /// <summary>
            /// Base duration; Straight varies it by up to a fifth either way per copy.
            /// </summary>
            [Tooltip("Povinné! Time of tween - implicit -> 1f")]
            [SerializeField]
            [Space(10)]
            private float tweenTime = 1f;
            [Tooltip("Nepovinne! Play tween particle type - with delay")]
            [SerializeField]
            [Space(10)]
            private float delayTweenParticleType;

            public Image GetSourceImageToPool
            {
                get => sourceImageToPool;
            }

            public int GetLocalPoolSize
            {
                get => localPoolSize;
            }

            public Transform GetFromPosition
            {
                get => fromPosition;
            }

            public Vector3 GetBeginningOffset
            {
                get => beginningOffset;
            }

            public Transform GetToPosition
            {
                get => toPosition;
            }

            public Vector3 GetDestinationOffset
            {
                get => destinationOffset;
            }

            public GameObject GetParticlesHolder
            {
                get => particlesHolder;
            }

            public Effect GetTweenEffect
            {
                get => tweenEffect;
            }

            public float GetTweenTime
            {
                get => tweenTime;
            }

            public float GetDelayTweenParticleType
            {
                get => delayTweenParticleType;
            }
        }

        #endregion

        #region Particle class
        /// <summary>
        /// Runtime pool entry wrapping one instantiated copy and the transforms it flies between;
        /// Tweening marks it busy, so Straight and IncreasePoolIfNeeded skip it.
        /// </summary>
        private class Particle
        {
            private readonly GameObject objectToPool;
            private readonly Transform fromPosition;
            private readonly Transform toPosition;
            private readonly Vector3 beginningOffset;
            private readonly Vector3 destinationOffset;
            /// <summary>
            /// Set by Straight on launch and cleared in the tween's completion callback.
            /// </summary>
            private bool tweening;
            private Transform particleTransform;

            public Particle(GameObject objectToPool, Transform fromPosition, Vector3 beginningOffset, Transform toPosition, Vector3 destinationOffset)
            {
                this.objectToPool = objectToPool;
                this.fromPosition = fromPosition;
                this.toPosition = toPosition;
                this.beginningOffset = beginningOffset;
                this.destinationOffset = destinationOffset;
                particleTransform = this.objectToPool.transform;
            }

            public Transform ParticleTransform
            {
                get => particleTransform;
                set => particleTransform = value;
            }

            public bool Tweening
            {
                get => tweening;
                set => tweening = value;
            }

            public GameObject ObjectToPool
            {
                get => objectToPool;
            }

            public Transform FromPosition
            {
                get => fromPosition;
            }

            public Transform ToPosition
            {
                get => toPosition;
            }

            public Vector3 BeginningOffset
            {
                get => beginningOffset;
            }

            public Vector3 DestinationOffset
            {
                get => destinationOffset;
            }
        }
        #endregion
        
        /// <summary>
        /// The lists are created here even when tween particles are disabled, so indexing by
        /// particle type works from the first frame.
        /// </summary>
        private void Awake()
        {
            listForEachParticleType = new List<Particle>[particleTypes.Length];
            for (int i = 0; i < listForEachParticleType.Length; i++)
            {
                listForEachParticleType[i] = new List<Particle>();
            }

            if (playParticleSystem)
            {
                CAssert.IsAssigned(particleSystemEffect);
            }
        }
        
        private void Start()
        {
            if (playTweenParticles)
            {
                Init();
            }
        }
        
        /// <summary>
        /// Hides the particle system object, so each play starts from an inactive object that
        /// PlayParticleSystemWithDelay reactivates.
        /// </summary>
        private void OnDisable()
        {
            if (particleSystemEffect != null)
            {
                particleSystemEffect.gameObject.SetActive(false); 
            }
        }

        public void CallParticleEffect()
        {
            if (playParticleSystem)
            {
                PlayParticleSimulation();
            }

            if (playTweenParticles)
            {
                PlayTweenParticles();
            }
        }

        /// <summary>
        /// Each type gets its own coroutine, so different delays run in parallel instead of adding
        /// up.
        /// </summary>
        private void PlayTweenParticles()
        {
            for (int i = 0; i < particleTypes.Length; i++)
            {
                StartCoroutine(PlayTweenParticlesWithDelay(particleTypes[i].GetDelayTweenParticleType, i));
            }
        }

        #region Tween Methods
        
        private IEnumerator PlayTweenParticlesWithDelay(float time, int index)
        {
            yield return new WaitForSeconds(time);
            // The pool is topped up after the delay rather than at the call, so copies whose
            // tweens ended during the delay count as idle.
            IncreasePoolIfNeeded(index, particleTypes[index].GetLocalPoolSize);
            switch (particleTypes[index].GetTweenEffect)
            {
                case Effect.none:
                    break;
                case Effect.tweenStraight:
                    Straight(false, index, particleTypes[index].GetTweenTime, particleTypes[index].GetLocalPoolSize);
                    break;
                case Effect.tweenExplosionThanStraight:
                    Straight(true, index, particleTypes[index].GetTweenTime, particleTypes[index].GetLocalPoolSize);
                    break;
            }
        }

        /// <summary>
        /// Counts idle copies, stopping at localPoolSize, and instantiates the shortfall. Example:
        /// with pool size 5 and 2 of 5 copies still in flight, it finds 3 idle and adds 2, leaving
        /// 7 in the list. A call while all copies are idle adds nothing.
        /// </summary>
        private void IncreasePoolIfNeeded(int particleTypeIndex, int localPoolSize)
        {
            int count = 0;
            foreach (var particle in listForEachParticleType[particleTypeIndex])
            {
                if (particle.Tweening)
                {
                    continue;
                }

                if (count >= localPoolSize)
                {
                    break;
                }
                count++;
            }

            int desiredIncrease = localPoolSize - count;
            if (desiredIncrease <= 0)
            {
                return;
            }

            if (desiredIncrease > 0)
            {
                ParticleType particleType = particleTypes[particleTypeIndex];
                InstantiateParticlesOfType(particleType, desiredIncrease, particleTypeIndex);
            }
        }

        private void Init()
        {
            for (int i=0; i < particleTypes.Length; i++)
            {
                var particleType = particleTypes[i];
                InstantiateParticlesOfType(particleType, particleType.GetLocalPoolSize, i);
            }
        }

        /// <summary>
        /// Each copy is created inactive under the holder and appended to the type's list; the
        /// source Image itself is not moved.
        /// </summary>
        private void InstantiateParticlesOfType(ParticleType tmpType, int poolSize, int particleTypeIndex)
        {
            for(int i=0; i < poolSize; i++)
            {
                GameObject objectToPool = Instantiate(tmpType.GetSourceImageToPool.gameObject, tmpType.GetParticlesHolder.transform);
                objectToPool.SetActive(false);
                Particle particle = new Particle(objectToPool, tmpType.GetFromPosition, tmpType.GetBeginningOffset, tmpType.GetToPosition, tmpType.GetDestinationOffset);
                listForEachParticleType[particleTypeIndex].Add(particle);
            }
        }

        /// <summary>
        /// Launches up to localPoolSize idle copies; it is called right after IncreasePoolIfNeeded,
        /// so that many are available.
        /// </summary>
        private void Straight(bool explosion, int particleTypeIndex, float tweenTime, int localPoolSize)
        {
            int count = 0;
            foreach (var pt in listForEachParticleType[particleTypeIndex])
            {
                if (pt.Tweening)
                {
                    continue;
                }

                if (count >= localPoolSize)
                {
                    break;
                }
                count++;
                
                // Tween variables
                pt.Tweening = true;
                // Every copy of a type starts from the same point; tmpPosition saves it for the
                // completion callback.
                pt.ParticleTransform.position = pt.FromPosition.position + pt.BeginningOffset;
                Vector3 tmpPosition = pt.ParticleTransform.position;

                // The explosion variant starts tiny so it can grow during its burst; the straight
                // variant starts at the 0.7 working scale.
                if (explosion)
                {
                    pt.ParticleTransform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                }
                else
                {
                    pt.ParticleTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }

                pt.ObjectToPool.SetActive(true);
                
                // Tween animation
                float randomTweenTime = tweenTime + GetRandom(-tweenTime / 5, tweenTime / 5);
                // randomTweenTime lies within tweenTime ± 20%. Example with tweenTime 1 and a draw
                // of 1.0: the burst runs from 0 to 0.5 s, the second phase starts at 0.6 s,
                // shrinking ends at 1.6 s, and the move, which carries the completion callback,
                // ends at 1.7 s.
                float explosionTime = randomTweenTime / 2;
                if (explosion)
                {
                    // Burst phase: the copy grows to 0.7 while drifting to a random point up to
                    // 100 units from the start on x and y.
                    LeanTween.scale(pt.ObjectToPool, new Vector3(0.7f, 0.7f, 0.7f), explosionTime);
                    LeanTween.move(pt.ObjectToPool, new Vector3(pt.ParticleTransform.position.x + GetRandom(-100, 100), pt.ParticleTransform.position.y + GetRandom(-100, 100), pt.ParticleTransform.position.z), explosionTime).setEase(LeanTweenType.easeInOutQuad);
                }
                else
                {
                    // Without a burst, the second phase starts at once.
                    explosionTime = 0;
                }
                // The 1.2 factor leaves a short gap after the burst before the copy shrinks and
                // heads to the target.
                LeanTween.scale(pt.ObjectToPool, new Vector3(0.1f, 0.1f, 0.1f), randomTweenTime).setDelay(explosionTime * 1.2f).setEase(LeanTweenType.easeInCirc);

                // Only this tween has the callback; at 1.1 times the shrink duration it ends last,
                // so the copy is hidden only after both finish.
                LeanTween.move(pt.ObjectToPool, pt.ToPosition.position + pt.DestinationOffset, randomTweenTime * 1.1f).setEase(LeanTweenType.easeInOutQuad).setDelay(explosionTime * 1.2f).setOnComplete(() =>
                {
                    // Puts the copy back at its start position with identity rotation and clears
                    // Tweening, returning it to the pool.
                    pt.ObjectToPool.SetActive(false);
                    pt.ParticleTransform.position = tmpPosition;
                    pt.ParticleTransform.rotation = Quaternion.identity;
                    pt.Tweening = false;
                });
            }
        }
        
        #endregion
        
        #region Particle simulation methods
        
        private void PlayParticleSimulation()
        {
            if (particleSystemEffect != null)
            {
                StartCoroutine(PlayParticleSystemWithDelay(delayParticleSystem));
            }
        }
        private IEnumerator PlayParticleSystemWithDelay(float time)
        {
            yield return new WaitForSeconds(time);
            particleSystemEffect.gameObject.SetActive(true);
            // Simulate fast-forwards the system by particleSimulationTime and leaves it paused
            // there, so Play runs it on from that point.
            particleSystemEffect.Simulate(particleSimulationTime);
            particleSystemEffect.Play();
        }

        private void PauseParticleSimulation()
        {
            if (particleSystemEffect != null)
            {
                particleSystemEffect.Pause(); 
            }
        }

        #endregion

        /// <summary>
        /// Unity's float Random.Range, which includes both ends.
        /// </summary>
        private float GetRandom(float leftInclusive, float rightInclusive)
        {
            return Random.Range(leftInclusive, rightInclusive);
        }
    }
}
