using System.Collections;
using System.Collections.Generic;
using CraftingDead.Proto;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// An NPC: moves, decides by day and by night, follows and attacks, takes damage and dies
    /// (back to the NPC pool through CNpcManager.OnNpcDied), and saves itself. Its position is
    /// the middle of its feet.
    /// </summary>
    public class CNpcBase : CMonoBehaviour, IDamageable
    {
        #region constants

        /// <summary>
        /// Speed of the jump onto a block one high.
        /// </summary>
        private const float C_JUMP_SPEED = 5.5f;

        /// <summary>
        /// How far ahead a ray looks for what is in the way.
        /// </summary>
        private const float C_LOOK_AHEAD = 1.5f;

        /// <summary>
        /// Seconds a dead NPC lies before it goes back to the pool.
        /// </summary>
        private const float C_DEATH_TIME = 2f;

        /// <summary>
        /// Seconds a way round an obstacle is kept before the NPC looks for the player again.
        /// </summary>
        private const float C_PATH_FINDING_TIME = 1f;

        /// <summary>
        /// The turns tried for a way round: a quarter to each side, then back.
        /// </summary>
        private static readonly float[] otherWays = { 90f, -90f, 180f };
        #endregion

        #region fields

        [SerializeField]
        protected Collider mainCollider;
        protected Rigidbody body;

        public ENpcType typeOfNpc;
        public EMovingType typeOfMove;

        /// <summary>
        /// Size in blocks.
        /// </summary>
        public CPosition3 size;

        public float speed;

        [Tooltip("Zdravi noveho NPC")]
        [SerializeField]
        private short maxHealth = 20;

        [Tooltip("Zraneni jednoho utoku")]
        [SerializeField]
        private int damage;

        [Tooltip("Vzdalenost, na kterou NPC utoci")]
        [SerializeField]
        private float attackDistance = 1.5f;

        [Tooltip("Sekundy mezi utoky")]
        [SerializeField]
        private float attackInterval = 1f;

        private short armor;
        private bool climbing;
        private bool paused;
        private float nextAttackTime;
        private float pathFindingEnd;
        private IDamageable attackingTarget;
        private DamageSource damageSource;
        private readonly List<Transform> arrows = new List<Transform>();
        #endregion

        #region properties

        public CDamageHandlerBase damageHandler { get; protected set; }
        public Vector3 velocity { get; set; }
        public EMovingState movingState { get; private set; }

        /// <summary>
        /// Spawned, alive and shown (NPCs waiting for their chunk are not active).
        /// </summary>
        public bool isActive
        {
            get { return alive && gameObject.activeSelf; }
        }

        public bool alive { get; private set; }
        public bool isInMove { get; private set; }
        public bool isPathFindingActive { get; private set; }

        /// <summary>
        /// From the middle of the NPC to the player's.
        /// </summary>
        protected float playerDistance
        {
            get { return Vector3.Distance(transform.position + Vector3.up * (size.y * 0.5f), CGameController.Instance.playerTransform.position); }
        }

        /// <summary>
        /// Whether the NPC goes after the player now (enemies).
        /// </summary>
        protected virtual bool followsPlayer
        {
            get { return false; }
        }

        private Vector3 flatForward
        {
            get { return new Vector3(transform.forward.x, 0f, transform.forward.z).normalized; }
        }
        #endregion

        #region life

        protected virtual void Awake()
        {
            body = GetComponent<Rigidbody>();
            body.freezeRotation = true;
            damageSource = new DamageSource(transform, null);
        }

        protected virtual void OnEnable()
        {
            body.useGravity = typeOfMove != EMovingType.Flying;
            body.isKinematic = false;
            mainCollider.enabled = true;
        }

        /// <summary>
        /// Brings a pooled NPC to life with the given state; a health of 0 is full health.
        /// </summary>
        public void Spawn(EMovingState pMovingState, Vector3 pVelocity, short pHealth, short pArmor, bool pClimbing)
        {
            damageHandler = new CDamageEnemyHandler(pHealth > 0 ? pHealth : maxHealth, maxHealth);
            armor = pArmor;
            climbing = pClimbing;
            alive = true;
            // Loaded behind the paused loading screen, it waits for the game too.
            Pause(CGameController.Instance.paused);
            attackingTarget = null;
            isPathFindingActive = false;
            SetMovingState(pMovingState);
            velocity = pVelocity;
            body.velocity = pVelocity;
        }

        /// <summary>
        /// Takes the NPC out of the world: its arrows fall and it goes back to the pool.
        /// </summary>
        public void Remove()
        {
            alive = false;
            foreach (Transform arrow in arrows)
            {
                // An arrow shot again meanwhile has left the NPC.
                if (arrow && arrow.IsChildOf(transform))
                {
                    arrow.SetParent(null);
                    arrow.gameObject.SetActive(false);
                }
            }
            arrows.Clear();
            CGameController.Instance.npcManager.OnNpcDied(this);
        }

        public void Pause(bool pPause)
        {
            paused = pPause;
            body.isKinematic = pPause;
        }

        public CSerializedNPC Save()
        {
            return new CSerializedNPC
            {
                type = typeOfNpc,
                position = transform.position,
                rotation = transform.rotation,
                velocity = velocity,
                state = movingState,
                health = damageHandler.Health,
                armor = armor,
                climb = climbing,
            };
        }

        /// <summary>
        /// The armour (a percentage) takes its part off the hit; true when the NPC is dead.
        /// </summary>
        public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
        {
            if (!alive)
            {
                return true;
            }
            ((CDamageEnemyHandler)damageHandler).Hit(pInstantKill ? damageHandler.Health : pDamageInfo.damage * (100 - armor) / 100);
            // The player's hit shows the target's health bar, until the target dies.
            CHealthSlider bar = pDamageInfo.source != null && pDamageInfo.source.owner != null ? pDamageInfo.source.owner.targetHealthSlider : null;
            if (bar != null)
            {
                bar.ShowSlider(damageHandler);
            }
            if (damageHandler.Health > 0)
            {
                return false;
            }

            if (bar != null)
            {
                bar.HideSlider();
            }

            alive = false;
            attackingTarget = null;
            SetIdle();
            // Arrows bounce off the body.
            damageHandler = new CDamageImmortalHandler();
            DeathAnimation();
            StartCoroutine(RemoveAfterDeath());
            return true;
        }

        private IEnumerator RemoveAfterDeath()
        {
            yield return new WaitForSeconds(C_DEATH_TIME);
            Remove();
        }

        /// <summary>
        /// Keeps an arrow stuck in the NPC, until it dies.
        /// </summary>
        public void AddArrow(Transform pArrow)
        {
            arrows.Add(pArrow);
        }

        /// <summary>
        /// The body stops and falls to the ground.
        /// </summary>
        protected virtual void DeathAnimation()
        {
            body.velocity = Vector3.zero;
            body.useGravity = true;
        }
        #endregion

        #region day and night

        public virtual void OnDayStart()
        {
            MakeRandomDecisionInDay(true);
        }

        public virtual void OnNightStart()
        {
            MakeRandomDecisionAtNight(true);
        }

        /// <summary>
        /// About once in five seconds (at once when forced) it stands still or walks a new way.
        /// </summary>
        protected virtual void MakeRandomDecisionInDay(bool pForced)
        {
            if (!pForced && Random.value >= 0.007f)
            {
                return;
            }
            if (movingState == EMovingState.Walking && Random.value < 0.5f)
            {
                SetIdle();
            }
            else
            {
                SetRandomLookingDirection(Random.value < 0.5f);
                SetMovingState(EMovingState.Walking);
            }
        }

        protected virtual void MakeRandomDecisionAtNight(bool pForced)
        {
            MakeRandomDecisionInDay(pForced);
        }

        private void Update()
        {
            if (!alive || paused)
            {
                return;
            }
            // Fallen out of the world, as the player can: it leaves it.
            if (transform.position.y < 0f)
            {
                Remove();
                return;
            }
            if (isPathFindingActive && Time.time > pathFindingEnd)
            {
                isPathFindingActive = false;
            }

            if (followsPlayer)
            {
                FollowPlayer();
            }
            else if (CGameController.Instance.dayController.isDay)
            {
                MakeRandomDecisionInDay(false);
            }
            else
            {
                MakeRandomDecisionAtNight(false);
            }

            if (attackingTarget != null && Time.time >= nextAttackTime)
            {
                Attack();
            }
            if (isInMove)
            {
                ProcessMovingForward();
            }

            // On the ground the body keeps the fall or jump gravity gives it.
            Vector3 newVelocity = velocity;
            if (typeOfMove != EMovingType.Flying)
            {
                newVelocity.y = body.velocity.y;
            }
            body.velocity = newVelocity;
        }
        #endregion

        #region movement

        public void SetMovingState(EMovingState pMovingState)
        {
            movingState = pMovingState;
            isInMove = pMovingState != EMovingState.Standing;
            if (isInMove)
            {
                RecomputeVelocity();
            }
            else
            {
                velocity = Vector3.zero;
            }
        }

        public void SetIdle()
        {
            SetMovingState(EMovingState.Standing);
        }

        /// <summary>
        /// Turns to the point, round the vertical only.
        /// </summary>
        public virtual void SetLookingDirection(Vector3 pLookAtPosition)
        {
            Vector3 direction = pLookAtPosition - transform.position;
            direction.y = 0f;
            if (direction.sqrMagnitude > 0.0001f)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
            if (isInMove)
            {
                RecomputeVelocity();
            }
        }

        /// <summary>
        /// Turns to a random direction; pNear keeps it within 45 degrees of the current one.
        /// </summary>
        public void SetRandomLookingDirection(bool pNear)
        {
            float angle = pNear ? transform.eulerAngles.y + Random.Range(-45f, 45f) : Random.Range(0f, 360f);
            SetLookingDirection(transform.position + Quaternion.Euler(0f, angle, 0f) * Vector3.forward);
        }

        /// <summary>
        /// Turns to the player (at once either way: there is no turning animation).
        /// </summary>
        public void LookAtPlayer(bool pInstant)
        {
            SetLookingDirection(CGameController.Instance.playerTransform.position);
        }

        protected virtual void RecomputeVelocity()
        {
            velocity = flatForward * speed;
        }

        /// <summary>
        /// On the ground: a block at the feet with room above it is climbed with a jump; a wall
        /// sends it another way.
        /// </summary>
        protected virtual void ProcessMovingForward()
        {
            climbing = !HaveSpace(0, 0) && HaveSpace(1, size.y);
            if (climbing && Mathf.Abs(body.velocity.y) < 0.01f)
            {
                body.velocity = new Vector3(body.velocity.x, C_JUMP_SPEED, body.velocity.z);
            }
            else if (!climbing && (!HaveSpace(0, size.y - 1) || !HaveGround()) && !isPathFindingActive)
            {
                FindOtherWay(ECompositeDirection.None);
            }
        }

        /// <summary>
        /// Whether the cells in front of the NPC, from pFromY to pToY above its feet, are free of
        /// solid blocks.
        /// </summary>
        protected bool HaveSpace(int pFromY, int pToY)
        {
            Vector3 ahead = transform.position + flatForward * (size.x * 0.5f + 0.2f);
            for (int y = pFromY; y <= pToY; y++)
            {
                if (IsSolid((CPosition3)(ahead + Vector3.up * (y + 0.5f))))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the world goes on in front of the NPC (the chunk of the ground there is shown).
        /// </summary>
        private bool HaveGround()
        {
            CChunk chunk = CGameController.Instance.world.GetChunkByWorldPosition((CPosition3)(transform.position + flatForward * size.x - Vector3.up * 0.5f));
            return chunk != null && chunk.visible;
        }

        /// <summary>
        /// Flying: a climb or a descent turns back at a block just above or below.
        /// </summary>
        protected void CastHeightRays()
        {
            Vector3 current = velocity;
            if (current.y != 0f && IsSolid((CPosition3)(transform.position + Vector3.up * (current.y > 0f ? size.y + 0.1f : -0.1f))))
            {
                current.y = -current.y;
                velocity = current;
            }
        }

        /// <summary>
        /// The hit of a ray forward at heights pFromY to pToY (pCollide: also triggers); no
        /// collider when nothing is in the way.
        /// </summary>
        protected RaycastHit FindRaycastHit(int pFromY, int pToY, bool pCollide)
        {
            RaycastHit hit = default(RaycastHit);
            for (int y = pFromY; y <= pToY; y++)
            {
                if (Physics.Raycast(new Ray(transform.position + Vector3.up * (y + 0.5f), flatForward), out hit, C_LOOK_AHEAD, LayerMasks.ProjectileCollision,
                    pCollide ? QueryTriggerInteraction.Collide : QueryTriggerInteraction.Ignore))
                {
                    break;
                }
            }
            return hit;
        }

        /// <summary>
        /// Turns to the first way with room (a quarter to either side, or back; None: whichever
        /// comes first) and keeps it a while before looking for the player again.
        /// </summary>
        protected void FindOtherWay(ECompositeDirection pDirection)
        {
            float yaw = transform.eulerAngles.y;
            foreach (float turn in otherWays)
            {
                SetLookingDirection(transform.position + Quaternion.Euler(0f, yaw + turn, 0f) * Vector3.forward);
                if (HaveSpace(0, size.y - 1))
                {
                    break;
                }
            }
            isPathFindingActive = true;
            pathFindingEnd = Time.time + C_PATH_FINDING_TIME;
        }

        private bool IsSolid(CPosition3 pPosition)
        {
            CBlock block = CGameController.Instance.world.GetBlock(pPosition);
            return block != null && (block.blockData.hasMeshCollider || block.blockData.hasBoxCollider);
        }
        #endregion

        #region attack

        /// <summary>
        /// What the NPC hits next; pForced replaces a target it already has.
        /// </summary>
        public void SetAttackingTarget(IDamageable pTarget, bool pForced)
        {
            if (pForced || attackingTarget == null)
            {
                attackingTarget = pTarget;
            }
        }

        /// <summary>
        /// In reach of the player it stands and hits him; out of reach it goes to him.
        /// </summary>
        private void FollowPlayer()
        {
            if (playerDistance <= attackDistance)
            {
                LookAtPlayer(true);
                SetIdle();
                SetAttackingTarget(CGameController.Instance.playerManager, false);
            }
            else if (OnPlayerOutOfDamageWhileFollowing())
            {
                if (!isInMove)
                {
                    SetMovingState(EMovingState.Walking);
                }
            }
            else
            {
                SetIdle();
            }
        }

        /// <summary>
        /// Called while following a player out of reach; true when the NPC moves on.
        /// </summary>
        protected virtual bool OnPlayerOutOfDamageWhileFollowing()
        {
            if (!isPathFindingActive)
            {
                LookAtPlayer(false);
            }
            if (HaveSpace(0, size.y - 1) || HaveSpace(1, size.y))
            {
                RecomputeVelocity();
                return true;
            }
            FindOtherWay(ECompositeDirection.None);
            return false;
        }

        /// <summary>
        /// One hit a attackInterval; the player is hit once for each time he is in reach, any
        /// other target until it breaks.
        /// </summary>
        private void Attack()
        {
            nextAttackTime = Time.time + attackInterval;
            DamageInfo damageInfo = new DamageInfo(damage, EWeaponType.Sword, 0);
            damageInfo.source = damageSource;
            if (attackingTarget.GetDamage(damageInfo) || attackingTarget is CPlayerManager)
            {
                attackingTarget = null;
            }
        }
        #endregion
    }
}
