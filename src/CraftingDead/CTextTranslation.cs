using SolvoTix;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead
{
    /// <summary>
    /// Shows the translation of key in the Text beside it.
    /// </summary>
    public class CTextTranslation : CMonoBehaviour
    {
        [Tooltip("Klic textu v prekladech")]
        [SerializeField]
        private string textKey;

        /// <summary>
        /// Setting it shows the new key's translation.
        /// </summary>
        public string key
        {
            get { return textKey; }
            set
            {
                textKey = value;
                Refresh();
            }
        }

        void OnEnable()
        {
            Refresh();
        }

        private void Refresh()
        {
            if (!string.IsNullOrEmpty(textKey))
                GetComponent<Text>().text = CSingleton<CTranslation>.Instance.GetText(textKey);
        }
    }
}
