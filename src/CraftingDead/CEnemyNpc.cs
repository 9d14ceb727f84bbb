using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// An NPC that attacks the player.
    /// </summary>
    public class CEnemyNpc : CNpcBase
    {
        /// <summary>
        /// False during the grace time after a start or respawn.
        /// </summary>
        public bool canAttackAtPlayer;

        [Tooltip("Vzdalenost, ze ktere jde NPC po hraci")]
        [SerializeField]
        private float followDistance = 16f;

        protected override bool followsPlayer
        {
            get { return canAttackAtPlayer && CGameController.Instance.playerManager.alive && playerDistance < followDistance; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            canAttackAtPlayer = true;
        }
    }
}
