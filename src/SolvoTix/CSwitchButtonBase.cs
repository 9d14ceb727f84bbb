/*
 * Base for a picker that cycles through a fixed list of options with previous and next buttons. It
 * shows the translated name of the current option, and a subclass applies the option through
 * RefreshComponent after each change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix {
    abstract public class CSwitchButtonBase : CExtendedMonoBehaviour {
        [SerializeField]
        private Button previousButton;
        [SerializeField]
        private Button nextButton;
        [Tooltip("Textové pole, kde se bude vypisovat aktuální kvalita.")]
        [SerializeField]
        private Text currentComponentText;
        [Tooltip("Klíče pro kvality texty v CTranslation.")]
        [SerializeField]
        private string[] componentTextKeys;

        protected int currentComponentIndex;

        protected void Awake() {
            previousButton.onClick.AddListener(button_PreviousOption);
            nextButton.onClick.AddListener(button_NextOption);
        }

        public void button_PreviousOption() {
            UpdateComponent(currentComponentIndex - 1);
        }

        public void button_NextOption() {
            UpdateComponent(currentComponentIndex + 1);
        }

        public void UpdateComponent(int pComponentIndex) {
            int componentNamesArrayLen = componentTextKeys.Length;
            // Wraps the index into 0..Length-1 in both directions: with 3 keys, -1 becomes ((-1 %
            // 3) + 3) % 3 = 2, and 3 becomes 0. An empty key array makes the modulo divide by
            // zero.
            int normalisedComponentIndex = ((pComponentIndex % componentNamesArrayLen) + componentNamesArrayLen) % componentNamesArrayLen; // modulo operation works in a wrong way, we have to fix it by this
            currentComponentIndex = normalisedComponentIndex;
            RefreshComponentText();

            // Runs after the index and text are updated, so the subclass sees the new index.
            RefreshComponent();
        }

        public void RefreshComponentText() {
            currentComponentText.text = CSingleton<CTranslation>.Instance.GetText(componentTextKeys[currentComponentIndex]);
        }

        abstract protected void RefreshComponent();
    }
}
