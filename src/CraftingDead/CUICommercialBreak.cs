/*
 * Pauses the game while a break overlay with a number is shown. On hiding, it unpauses only if no
 * menu is open, so a pause that belongs to a menu stays in place. Both Show and Hide do nothing
 * when the game controller singleton does not exist.
 */
namespace CraftingDead
{
    using SolvoTix;
    using UnityEngine;
    using UnityEngine.UI;

    public class CUICommercialBreak : CMonoBehaviour
    {
        #region structure
        [SerializeField]
        private Text numberText;
        #endregion
        #region methods
        public void Show()
        {
            if (CSingleton<CGameController>.IsNull)
            {
                return;
            }

            CSingleton<CGameController>.Instance.SetPause(true);
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only writes the number into the text; it works whether or not the overlay is showing.
        /// </summary>
        public void SetText(int pText)
        {
            this.numberText.text = pText.ToString();
        }

        public void Hide()
        {
            if (CSingleton<CGameController>.IsNull)
            {
                return;
            }

            this.gameObject.SetActive(false);

            if (!CSingleton<CGameController>.Instance.menuManager.IsInAnyMenu)
            {
                CSingleton<CGameController>.Instance.SetPause(false);
            }
        }
        #endregion
    }
}
