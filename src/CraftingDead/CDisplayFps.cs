/*
 * Shows a frames-per-second figure once EnableCounter starts it. Update counts frames and, after
 * each second of unscaled time, which ignores the time scale, writes the rate and restarts the
 * count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Frame-rate counter on screen; counts once enabled, over each second.
    /// </summary>
    public class CDisplayFps : CMonoBehaviour
    {
        [Tooltip("Text s poctem snimku za sekundu")]
        [SerializeField]
        private Text fpsText;

        private bool counting;
        private int frames;
        private float countStart;

        public void EnableCounter()
        {
            counting = true;
            frames = 0;
            countStart = Time.unscaledTime;
        }

        void Update()
        {
            if (!counting)
                return;

            frames++;
            float elapsed = Time.unscaledTime - countStart;
            if (elapsed >= 1f)
            {
                // For example, 61 frames over 1.02 seconds gives 59.8, shown as "60 FPS".
                fpsText.text = Mathf.RoundToInt(frames / elapsed) + " FPS";
                frames = 0;
                countStart = Time.unscaledTime;
            }
        }
    }
}
