using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Shows where a hit came from, relative to the camera the subclass supplies: the image on
    /// this object turns toward the attacker and fades out over C_SHOW_TIME.
    /// </summary>
    public abstract class CPainHudBase : CMonoBehaviour
    {
        /// <summary>
        /// Seconds a hit of 10 or more stays shown; a weaker one starts fainter.
        /// </summary>
        private const float C_SHOW_TIME = 1f;

        private Image image;

        protected virtual void Awake()
        {
            image = GetComponent<Image>();
            HudDamageStop();
        }

        protected abstract Transform GetCameraTransform();

        private void Update()
        {
            if (image.color.a > 0f)
            {
                SetAlpha(image.color.a - Time.deltaTime / C_SHOW_TIME);
            }
        }

        /// <summary>
        /// Shows a hit of pDamage from pAttacker (null when unknown).
        /// </summary>
        public void HudDamageApply(Transform pAttacker, int pDamage)
        {
            if (pAttacker != null)
            {
                // 0 degrees points up (the attacker ahead), -90 right.
                Vector3 attacker = GetCameraTransform().InverseTransformPoint(pAttacker.position);
                transform.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Atan2(attacker.x, attacker.z) * Mathf.Rad2Deg);
            }
            SetAlpha(pDamage * 0.1f);
        }

        public void HudDamageStop()
        {
            SetAlpha(0f);
        }

        private void SetAlpha(float pAlpha)
        {
            Color color = image.color;
            color.a = Mathf.Clamp01(pAlpha);
            image.color = color;
        }
    }
}
