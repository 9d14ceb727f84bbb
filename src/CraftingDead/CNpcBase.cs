using System;
using CraftingDead.Proto;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// An NPC: moves, decides by day and by night, follows and attacks, takes damage and dies
    /// (back to the NPC pool through CNpcManager.OnNpcDied), and saves itself.
    /// </summary>
    public class CNpcBase : CMonoBehaviour, IDamageable
    {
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
        #endregion

        #region properties

        public CDamageHandlerBase damageHandler { get; protected set; }
        public Vector3 velocity { get; set; }
        public EMovingState movingState { get; private set; }

        /// <summary>
        /// Spawned and not removed (NPCs waiting for their chunk are not active).
        /// </summary>
        public bool isActive { get; private set; }

        public bool alive { get; private set; }
        public bool isInMove { get; private set; }
        public bool isPathFindingActive { get; private set; }
        #endregion

        #region life

        protected virtual void Awake()
        {
            throw new NotImplementedException();
        }

        protected virtual void OnEnable()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Brings a pooled NPC to life with the given state.
        /// </summary>
        public void Spawn(EMovingState pMovingState, Vector3 pVelocity, short pHealth, short pArmor, bool pClimbing)
        {
            throw new NotImplementedException();
        }

        public void Remove()
        {
            throw new NotImplementedException();
        }

        public void Pause(bool pPause)
        {
            throw new NotImplementedException();
        }

        public CSerializedNPC Save()
        {
            throw new NotImplementedException();
        }

        public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Keeps an arrow stuck in the NPC.
        /// </summary>
        public void AddArrow(Transform pArrow)
        {
            throw new NotImplementedException();
        }

        protected virtual void DeathAnimation()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region day and night

        public virtual void OnDayStart()
        {
            throw new NotImplementedException();
        }

        public virtual void OnNightStart()
        {
            throw new NotImplementedException();
        }

        protected virtual void MakeRandomDecisionInDay(bool pForced)
        {
            throw new NotImplementedException();
        }

        protected virtual void MakeRandomDecisionAtNight(bool pForced)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region movement

        public void SetMovingState(EMovingState pMovingState)
        {
            throw new NotImplementedException();
        }

        public void SetIdle()
        {
            throw new NotImplementedException();
        }

        public virtual void SetLookingDirection(Vector3 pLookAtPosition)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Turns to a random direction; pNear keeps it close to the current one.
        /// </summary>
        public void SetRandomLookingDirection(bool pNear)
        {
            throw new NotImplementedException();
        }

        public void LookAtPlayer(bool pInstant)
        {
            throw new NotImplementedException();
        }

        protected virtual void RecomputeVelocity()
        {
            throw new NotImplementedException();
        }

        protected virtual void ProcessMovingForward()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Whether the cells in front of the NPC, from pFromY to pToY above its feet, are free.
        /// </summary>
        protected bool HaveSpace(int pFromY, int pToY)
        {
            throw new NotImplementedException();
        }

        protected void CastHeightRays()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The hit of a ray forward at heights pFromY to pToY (pCollide: also triggers).
        /// </summary>
        protected RaycastHit FindRaycastHit(int pFromY, int pToY, bool pCollide)
        {
            throw new NotImplementedException();
        }

        protected void FindOtherWay(ECompositeDirection pDirection)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region attack

        public void SetAttackingTarget(IDamageable pTarget, bool pForced)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Called while following a player out of reach; true when the NPC moves on.
        /// </summary>
        protected virtual bool OnPlayerOutOfDamageWhileFollowing()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
