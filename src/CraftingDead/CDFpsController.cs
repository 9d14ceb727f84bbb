using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// First-person controller of the player: walking, jumping, flying and looking, through the
    /// player's CharacterController, which stops at the blocks. It reads CrossPlatformInputManager
    /// (the keyboard and mouse axes, or the touch controls) and hurts the player on spikes and
    /// when he lands from high.
    /// </summary>
    public class CDFpsController : CMonoBehaviour
    {
        #region fields
        public CMouseLook m_MouseLook;
        public CTouchController touchController;

        /// <summary>
        /// False holds the player in place while menus are open; looking still works.
        /// </summary>
        public bool enabledMove;

        [SerializeField, Tooltip("Rychlost chuze a letu (m/s)")]
        private float walkSpeed = 5f;

        [SerializeField, Tooltip("Rychlost odrazu pri skoku (m/s)")]
        private float jumpSpeed = 6f;

        /// <summary>
        /// A fall deeper than C_SAFE_FALL blocks takes C_FALL_DAMAGE health a block more.
        /// </summary>
        private const float C_SAFE_FALL = 3f;
        private const float C_FALL_DAMAGE = 5f;

        private CharacterController controller;
        private CPlayerManager player;
        private CWorld world;
        private Transform cameraTransform;
        private bool gravity;
        private float verticalSpeed;

        /// <summary>
        /// Height of the last ground, or the highest point since: a fall is measured from it.
        /// </summary>
        private float fallTop;
        #endregion

        #region methods
        private void Awake()
        {
            controller = GetComponent<CharacterController>();
            player = GetComponent<CPlayerManager>();
            world = CGameController.Instance.world;
            cameraTransform = CGameController.Instance.handPicker.transform;
        }

        private void Update()
        {
            m_MouseLook.LookRotation(transform, cameraTransform);
            if (!enabledMove)
            {
                return;
            }

            // Flying goes where the camera looks, walking where the body faces.
            Transform look = gravity ? transform : cameraTransform;
            Vector3 move = Vector3.ClampMagnitude(look.right * CrossPlatformInputManager.GetAxis("Horizontal") + look.forward * CrossPlatformInputManager.GetAxis("Vertical"), 1f) * walkSpeed;
            bool jump = CrossPlatformInputManager.GetButton("Jump");
            if (!gravity)
            {
                move.y += jump ? walkSpeed : 0f;
            }
            else
            {
                // On the ground a small downward speed keeps it grounded.
                verticalSpeed = controller.isGrounded ? (jump ? jumpSpeed : -1f) : verticalSpeed + Physics.gravity.y * Time.deltaTime;
                move.y = verticalSpeed;
            }

            CollisionFlags flags = controller.Move(move * Time.deltaTime);
            if ((flags & CollisionFlags.Above) != 0)
            {
                verticalSpeed = Mathf.Min(verticalSpeed, 0f);
            }

            float y = transform.position.y;
            if (gravity && controller.isGrounded && fallTop - y > C_SAFE_FALL)
            {
                player.GetDamage(Mathf.RoundToInt((fallTop - y - C_SAFE_FALL) * C_FALL_DAMAGE));
            }
            fallTop = gravity && !controller.isGrounded ? Mathf.Max(fallTop, y) : y;

            // Spikes hurt under the feet, or in the way.
            if (player.canGetDamage && !player.TryToGetDamage(controller.isGrounded ? world.GetBlock((CPosition3)player.bottomPosition) : null) && (flags & CollisionFlags.Sides) != 0)
            {
                player.TryToGetDamage(world.GetBlock((CPosition3)(player.bottomPosition + Vector3.up * 0.5f + new Vector3(move.x, 0f, move.z).normalized * 0.5f)));
            }
        }

        /// <summary>
        /// Flying has no gravity; Jump rises.
        /// </summary>
        public void TurnFlyMode(bool pFly)
        {
            gravity = !pFly;
            verticalSpeed = 0f;
            fallTop = transform.position.y;
        }

        public void ActivateGravity()
        {
            TurnFlyMode(false);
        }

        /// <summary>
        /// Holds the player where he is (CPlayerManager.Freeze) until gravity comes back.
        /// </summary>
        public void DeactivateGravity()
        {
            TurnFlyMode(true);
        }
        #endregion
    }
}
