/*
 * Moves a linked scrollbar by a fixed 0.1 of its value on each button click. A down click lowers
 * the value and an up click raises it.
 */
namespace CraftingDead
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CScrollbarButton : CMonoBehaviour
    {
        [SerializeField]
        [Tooltip("Reference na gameobject scrollbaru")]
        private Scrollbar scrollBar;

        private void Awake()
        {
            // Check if all public fields have been set.
            SolvoTix.CAssert.AutoCheck(this);
        }

        public void OnScrollButtonClick(bool isButtonDown)
        {
            if (isButtonDown)
            {
                this.scrollBar.value -= 0.1f;
            }
            else
            {
                this.scrollBar.value += 0.1f;
            }
        }
    }
}
