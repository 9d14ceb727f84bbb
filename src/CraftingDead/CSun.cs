/*
 * Moves the sun so it follows the player at a fixed height and orbits the player, turning at a
 * rate derived from the day length. It stops while the game is paused. SetIntensity scales the
 * light by an external factor and turns the light off when the result reaches zero.
 */
using SolvoTix;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace CraftingDead {
    public class CSun : CMonoBehaviour {
        [SerializeField]
        [Tooltip("Svetlo, ktere slunce produkuje")]
        Light sunLight;
        [SerializeField]
        [Range(0f, 8f)]
        [Tooltip("Intezita svitivosti slunce")]
        float intensity;
        [SerializeField]
        [Tooltip("Rychlos tpohybu slunce")]
        float speed;
        [SerializeField]
        [Tooltip("Vyska objektu slunce")]
        float height;

        Transform targetTransform;
        Vector3 relativeDistance;

        /// <summary>
        /// The player's position with its height replaced by the fixed height, so the sun follows
        /// the player on the horizontal plane only.
        /// </summary>
        private Vector3 targetPosition {
            get {
                var result = targetTransform.position;
                result.y = height;
                return result;
            }
        }
        
        public float Intensity { get => sunLight.intensity; set => sunLight.intensity = value; }

        void Start() {
            this.AutoCheck();

            targetTransform = CGameController.Instance.playerTransform;
            // The starting offset from that point is kept, so the sun keeps its distance from the
            // player.
            relativeDistance = transform.position - targetPosition;
            // This replaces the serialized speed with 360 divided by the day controller's
            // totalSeconds, in degrees per second.
            speed = 360 / CGameController.Instance.dayController.totalSeconds;
        }

        /// <summary>
        /// Runs in LateUpdate, so the player has already moved this frame.
        /// </summary>
        void LateUpdate() {
            if (CGameController.Instance.paused) {
                return;
            }
            
            var targetPos = targetPosition;
            transform.position = targetPos + relativeDistance;
            transform.RotateAround(targetPos, CVector3.forward, speed * Time.deltaTime);
            // The offset is saved after rotating so the rotation adds up frame by frame.
            relativeDistance = transform.position - targetPos;
        }

        public void SetIntensity(float delta) {
            // A factor of 0 gives full intensity and 1 gives none; with intensity 2, a factor of
            // 0.25 gives 1.5.
            delta = (1 - delta) * intensity;

            // The light is switched off at 0 or below, and each enable state is written only when
            // it changes.
            if (delta <= 0) {
                if (sunLight.enabled) {
                    sunLight.enabled = false;
                }
            }
            else {
                if (!sunLight.enabled) {
                    sunLight.enabled = true;
                }
            }
            
            Intensity = delta;
        }
    }
}
