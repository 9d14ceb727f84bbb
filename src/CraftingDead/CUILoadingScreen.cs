/*
 * Shows world loading progress as whole-percent text, or a free text message, and rewrites the
 * percentage only when its rounded value changes.
 */
namespace CraftingDead
{
    using SolvoTix;
    using UnityEngine;
    using UnityEngine.UI;

    public class CUILoadingScreen : CMonoBehaviour
    {
        #region structure
        [SerializeField, Tooltip("Zobrazuje stav nacitani sveta")]
        private Text progressText;

        /// <summary>
        /// This starts at 0, so a first SetProgress(0.3) rounds to 0 and leaves the text unchanged.
        /// </summary>
        private int lastProgress;
        #endregion
        #region methods
        public void Awake()
        {
            CAssert.IsAssigned(this.progressText, this.transform);
        }

        public void Show()
        {
            this.gameObject.SetActive(true);
        }

        public void SetProgress(float pProgress)
        {
            // Mathf.RoundToInt rounds halves to the nearest even number, so 42.5 shows as 42.
            var progress = Mathf.RoundToInt(pProgress);
            if (progress != this.lastProgress)
            {
                this.progressText.text = progress + " %";
                this.lastProgress = progress;
            }
        }

        /// <summary>
        /// pText must be a string or a boxed float. Unboxing anything else, such as a boxed int,
        /// throws InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        public void SetText(object pText)
        {
            string text = pText as string;
            if (text != null)
            {
                this.progressText.text = text;
                return;
            }

            this.SetProgress((float)pText);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
        #endregion
    }
}
