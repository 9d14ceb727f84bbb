using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Popup keyed by EGameMenuId, like CMenuBaseCD for menus.
    /// </summary>
    public class CMenuPopupCD : CMenuBase
    {
        [SerializeField]
        [Tooltip("Identifikace tohoto menu")]
        private EGameMenuId id;

        public override int GetMenuId()
        {
            return (int)id;
        }

        public override string GetMenuString()
        {
            return id.ToString();
        }
    }
}
