/*
 * Pooled arrow projectile that flies under physics, raycasts its own path each physics step, and
 * either sticks into what it hits or bounces off it. Shoot resets it for a new flight, and
 * FixedUpdate hands a raycast hit to OnCollisionArrowEnter. That method damages enemies, attaches
 * the arrow to the NPC or chunk it hit, or reflects it off hard and immortal targets. Damage
 * values come from the weapon info of the arrow type.
 */
using SolvoTix;
using JetBrains.Annotations;
using UnityEngine;

namespace CraftingDead {
    public class CGameObjectArrow : CMonoBehaviour {
        #region Public fields
        [Tooltip("Collider sipu")]
        [SerializeField]
        public BoxCollider col;
        [SerializeField]
        [Tooltip("Fyzika sipu")]
        public Rigidbody body;
        [Tooltip("Reference na mesh filter sipu")]
        [SerializeField]
        public MeshFilter meshFilter;
        [CanBeNull]
        public CBloodParticleManager BloodParticleManager;
        #endregion

        #region Private fields
        [Tooltip("Sila odrazeneho sipu")]
        [SerializeField]
        float reflectedPower = 0.2f;

        /// <summary>
        /// The target of the last stick. Shoot uses it to detach an arrow that was stuck in a
        /// block, and a bounce clears it.
        /// </summary>
        IDamageable lastDamagedObject;
        DamageSource damageSource;
        /// <summary>
        /// Set once the path raycast finds a stick, and reset by Shoot; while true, FixedUpdate
        /// does nothing.
        /// </summary>
        bool hitted;
        /// <summary>
        /// Position at the previous physics step, where each path raycast starts.
        /// </summary>
        Vector3 lastPosition;

        WeaponInfo weaponInfo;

        #pragma warning disable 1591
        public Vector2 offsetUV;
        #endregion

        #region Unity methods

        void Awake() {
            this.AutoCheck();
            offsetUV = Vector2.zero;
            // The player manager is passed into the damage source; Shoot and the three-argument
            // OnCollisionArrowEnter replace only the attacker.
            damageSource = new DamageSource(null, transform, CGameController.Instance.playerManager);
            // Stone arrow stats are the default until an arrow type is given.
            weaponInfo = CConfigWeapons.GetWeaponInfo(EBlockType.StoneArrow);
        }

        public void SetActive(bool pValue) {
            gameObject.SetActive(pValue);
        }

        public void Shoot(float pForce, Transform pSource, EBlockType pArrowType) {
            // A non-arrow type only logs a warning and keeps the previous weapon info.
            if (CConfigWeapons.IsWeaponType(pArrowType, EWeaponType.Arrow)) {
                weaponInfo = CConfigWeapons.GetWeaponInfo(pArrowType);
            }
            else {
                CDebug.LogWarning("Strileny objekt neni sip");
            }
            
            if (lastDamagedObject != null) {
                // A reused arrow that was stuck in a block is first removed from that chunk, at
                // its current position.
                if (lastDamagedObject is CBlock lastBlock) {
                    lastBlock.chunk.RemoveChild((CPosition3)transform.position);
                }
                lastDamagedObject = null;
            }

            damageSource.attacker = pSource;
            hitted = false;
            // The path raycast starts from where the arrow is fired.
            lastPosition = transform.position;
            col.enabled = true;
            body.isKinematic = false;
            // Velocity is cleared before the impulse so speed from an earlier flight does not add
            // to it.
            body.velocity = CVector3.zero;
            body.AddForce(transform.forward * pForce, ForceMode.Impulse); // zrychleni
        }

        /// <summary>
        /// Stops physics and collisions so a stuck arrow stays where it landed.
        /// </summary>
        public void Freeze() {
            body.isKinematic = true;
            col.enabled = false;
        }

        /// <summary>
        /// Process collision on arrow hit
        /// </summary>
        /// <param name="pHit"></param>
        /// <param name="pArrowType"></param>
        /// <param name="pSource"></param>
        /// <returns></returns>
        public bool OnCollisionArrowEnter(RaycastHit pHit, EBlockType pArrowType, Transform pSource) {
            // Sets the attacker before the shared hit handling below.
            damageSource.attacker = pSource;
            return OnCollisionArrowEnter(pHit, pArrowType);
        }

        /// <summary>
        /// Process collision on arrow hit
        /// </summary>
        /// <param name="pHit"></param>
        /// <param name="pArrowType"></param>
        /// <returns></returns>
        public bool OnCollisionArrowEnter(RaycastHit pHit, EBlockType pArrowType) {
            // EBlockType.Empty, as passed by FixedUpdate, keeps the current weapon info.
            if (pArrowType != EBlockType.Empty) {
                weaponInfo = CConfigWeapons.GetWeaponInfo(pArrowType);
            }
            
            // Skip trigger
            if (pHit.collider.isTrigger) {
                // Returning false means nothing was hit, so the arrow keeps flying.
                return false;
            }

            var dInfo = CUtility.GetDamagedObjectInfo(ref pHit, CGameController.Instance.world);
            lastDamagedObject = dInfo.damageable;

            // The hit had no damageable object, so the arrow keeps flying.
            if (lastDamagedObject == null) {
                return false;
            }

            // Hard and immortal handlers skip this branch and fall through to the bounce below;
            // anything else gets the arrow stuck.
            if (!(dInfo.damageHandler is CDamageHardHandler) && !(dInfo.damageHandler is CDamageImmortalHandler)) {
                // Parenting to the hit collider makes the arrow move with the target.
                transform.SetParent(pHit.collider.transform);

                if (dInfo.damageHandler is CDamageEnemyHandler) {
                    // It's an enemy
                    var npcCollider = pHit.collider.transform.GetComponent<CNpcCollider>();
                    var damageInfo = weaponInfo.CreateDamageInfo(damageSource);

                    if (npcCollider != null && npcCollider.IsHead) {
                        // A head hit triples the damage and truncates it, for example 7 becomes 21
                        // and 5 becomes 15.
                        damageInfo.damage = (int)(damageInfo.damage * 3f);

                        if (BloodParticleManager != null) {
                            StartCoroutine(BloodParticleManager.ShowBloodParticle(pHit.point, body.velocity, false));
                        }
                    }
                    else if (BloodParticleManager != null) {
                        StartCoroutine(BloodParticleManager.ShowBloodParticle(pHit.point, body.velocity, true));
                    }

                    // A kill or any player hit takes the arrow out of play; it is deactivated but
                    // not frozen.
                    if (lastDamagedObject.GetDamage(damageInfo) || lastDamagedObject is CPlayerManager) {
                        // Npc was killed / Player was hit
                        gameObject.SetActive(false);
                        return true;
                    }
                    else {
                        // Npc wasn't killed
                        pHit.transform.gameObject.GetComponent<CNpcBase>().AddArrow(transform);
                    }
                }
                else {
                    // It's Block (Npc also implements IDamageable)
                    var chunk = pHit.transform.gameObject.GetComponent<CChunk>();
                    if (chunk) {
                        chunk.AddArrow(transform);
                    } else {
                        CDebug.LogError(pHit.transform.name + " is not chunk");
                    }
                }
                // Both the NPC case and the block case end here.
                Freeze();
                return true;
            }

            // Bounced off, so it is not stuck there.
            lastDamagedObject = null;
            // Example: velocity (10, 0, 0) hitting a surface with normal (-1, 0, 0) becomes (-10,
            // 0, 0), then (-2, 0, 0) after the 0.2 factor.
            body.velocity = Vector3.Reflect(body.velocity, pHit.normal) * reflectedPower;
            return false;
        }

        /// <summary>
        /// Raycasts from where the arrow was at the last step over the distance of the next one, so
        /// a fast arrow cannot pass through thin colliders between steps, nor through a target that
        /// stepped into its way since.
        /// </summary>
        void FixedUpdate() {
            if (!hitted) {
                var pos = transform.position;
                var delta = body.velocity * Time.fixedDeltaTime;
                CDebug.DrawLine(lastPosition, pos + delta);

                // The ray follows the arrow's facing, and its length is the distance from the last
                // position to the next predicted one. Triggers are ignored here as well as in
                // OnCollisionArrowEnter.
                if (Physics.Raycast(new Ray(lastPosition, transform.forward), out var hit,
                                    CVector3.Distance3D(lastPosition, pos + delta),
                                    LayerMasks.ProjectileCollision, QueryTriggerInteraction.Ignore) &&
                    OnCollisionArrowEnter(hit, EBlockType.Empty)) {
                    hitted = true;
                }
                // Updated every step, whether or not it hit.
                lastPosition = pos;

                if (col.enabled) {
                    // Only while flying, since Freeze turns the collider off: the arrow turns to
                    // face along its velocity.
                    transform.LookAt(transform.position + body.velocity);
                }
            }
        }
        #endregion
    }
}
