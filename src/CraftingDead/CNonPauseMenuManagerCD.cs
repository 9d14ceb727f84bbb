using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
    public class CNonPauseMenuManagerCD : CMenuManager
    {
        #region member variables
        
        [SerializeField ]
        private ENonpauseMenu baseMenuId	= ENonpauseMenu.None;
		
		#endregion
		#region properties
		
		/// <summary>
		/// Vraci, ze je otevrem crafting menu
		/// </summary>
		public bool IsInCrossMenu
		{
			get { return GetActualMenuId()	== ENonpauseMenu.Crossmenu; }
		}
		
		/// <summary>
		/// Vraci, ze se otevreny chest menu
		/// </summary>
		public bool IsInChestMenu
		{
			get { return GetActualMenuId()	== ENonpauseMenu.ChestMenu; }
		}

		/// <summary>
		/// Vraci, ze je otevrene nejake nepauzujici menu
		/// </summary>
		public bool IsInNotPausedMenu
		{
			get
			{
				// True only when the top menu is the chest menu or the crossmenu.
				return IsInChestMenu || IsInCrossMenu;
			}
		}

		#endregion
		#region private functions
				
		void Awake()
		{
			CAssert.AutoCheck(this);
			
			// Init must run before the handlers are attached and before GetActualMenuId is used.
			Init();
			
			OnAllMenusClosed += delegate {
                // Movement is paused only while at least one of these menus is open; the game
                // itself keeps running.
                CSingleton<CGameController>.Instance.SetPauseMovement(false);
			};
			
			OnFirstMenuOpend += delegate {
                CSingleton<CGameController>.Instance.SetPauseMovement(true);
            };
			
			// Screen changes are reported to analytics.
			SetGoogleAnalytics(CSingleton<CCraftingDead>.Instance.ga.SendScreenHit);
		}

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
        public ENonpauseMenu GetActualMenuId()
        {
			if(!isInited)
				CDebug.LogWarning("Metoda GetActualMenuId() zde jeste neni funkcni, protoze neprobehl init");
			
			// With no open menus this returns None.
			if(openedMenus.Count == 0) 
			{
				return ENonpauseMenu.None;
			}
			
			return (ENonpauseMenu)openedMenus[openedMenus.Count - 1].GetMenuId();
        }
		
		#endregion
    }
}
