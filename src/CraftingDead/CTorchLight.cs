/*
 * Adjusts a Unity Light's intensity from the red channel of the scene's ambient sky colour, so the
 * set intensity is scaled down as ambient red rises. TimerUpdate is handed to the Timer helper
 * each time the object is enabled.
 */
namespace CraftingDead {
    using UnityEngine;

    using SolvoTix;

    public class CTorchLight : CMonoBehaviour {
        private Light baseLight;

        private const float CONVERT_RATIO = 1.42857142857143f;

        public float range {
            get { return baseLight.range; }
            set { baseLight.range = value; }
        }

        public bool isActive {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public float intensity;
        private const float UPDATE_TIME = 0.5f;

        void Awake() {
            baseLight = GetComponent<Light>();
        }

        void OnEnable() {
            this.Timer(TimerUpdate, 0f, UPDATE_TIME, true);
        }

        private void TimerUpdate() {
            // Ambient red 0.1 keeps the full intensity; red 0.45 gives 1 − 0.35 × 1.4286 = 0.5,
            // half of it.
            baseLight.intensity = intensity * (1f - (RenderSettings.ambientSkyColor.r - 0.1f) * CONVERT_RATIO);
        }

        public override string ToString() {
            return "Light " + new CPosition3(transform.position);
        }
    }
}
