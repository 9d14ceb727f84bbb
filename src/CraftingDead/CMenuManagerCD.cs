/*
 * Menu manager keyed by EGameMenuId. It reports a base menu set in the inspector and reads the top
 * of the opened-menu list as a typed menu id.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
    public class CMenuManagerCD : CMenuManager
    {
        #region member variables
        
        [SerializeField ]
        private EGameMenuId baseMenuId	= EGameMenuId.MainMenu;

        #endregion
        #region public functions

        /// <summary>
        /// Vraci vychozi menu
        /// </summary>
        /// <returns>Vychozi menu.</returns>
        public override int GetBaseMenuId()
        {
            return (int)baseMenuId;
        }

        /// <summary>
        /// Vraci identifikator aktualniho menu
        /// </summary>
        /// <returns>Identifikator aktualniho menu.</returns>
        public EGameMenuId GetActualMenuId()
        {	
			// This only warns and does not stop the call, which still answers from whatever the
			// list holds.
			if(!isInited)
				CDebug.LogWarning("Metoda GetActualMenuId() zde jeste neni funkcni, protoze neprobehl init");
			
			if(openedMenus.Count == 0) 
			{
				return EGameMenuId.None;
			}
						
			// The last opened menu counts as the current one. Its int id is cast back to the enum,
			// so a top menu with id InGame_Death makes IsInDeathMenu true.
			return (EGameMenuId)openedMenus[openedMenus.Count - 1].GetMenuId();
        }
		
		#endregion
    }
}
