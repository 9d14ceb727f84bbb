using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CUIPausaMenu : CMenuBaseCD
	{
		#region member variables

		/// <summary>
		/// Povinne. Reference na text verze buildu
		/// </summary>
		[Tooltip("Povinne. Reference na text verze buildu")]
		[SerializeField]
		private Text versionText;
		
		#endregion
		#region private functions
		
		void Awake()
		{
			CAssert.AutoCheck(this);
		}
		
		#endregion
		#region public functions
		
		/// <summary>
		/// Obsluha kliknuti na tlacitko back to game
		/// </summary>
		public void ButtonBackToGameAction()
		{
			// Closing the top pause menu triggers the unpause handler once no menus remain.
			CSingleton<CGameController>.Instance.menuManager.CloseCurrentMenu();
		}

		/// <summary>
		/// Obsluha kliknuti na tlacitko options
		/// </summary>
		public void ButtonOptionsMenuAction()
		{
            // Options opens on top of the pause menu; when options closes, it reopens menuOnClose.
            CSingleton<CGameController>.Instance.menuManager.OpenMenu((int)EGameMenuId.InGame_Options);
		}

        /// <summary>
        /// Obsluha kliknuti na tlacitko load game
        /// </summary>
        public void ButtonLoadGameMenuAction()
        {
            // Opens the load game menu on top of the pause menu.
            CSingleton<CGameController>.Instance.menuManager.OpenMenu((int)EGameMenuId.InGame_LoadGame);
        }

		/// <summary>
		/// Obsluha kliknuti na tlacitko rename game
		/// </summary>
		public void ButtonRenameGameMenuAction()
		{
            // Opens the rename menu on top of the pause menu.
            CSingleton<CGameController>.Instance.menuManager.OpenMenu((int)EGameMenuId.InGame_RenameGame);
		}

		/// <summary>
		/// Obsluha kliknuti na tlacitko zpet do menu
		/// </summary>
		public void ButtonBackToMainMenuAction()
		{
            // Leaves the game for the main menu.
            CSingleton<CGameController>.Instance.GoToMainMenu();
		}
		
		#endregion
	}
}
