/*
 * Button handlers for the death screen. Respawning logs an analytics event, respawns the player
 * and closes the menu; the other buttons open the load-game menu or return to the main menu.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CUIDeathMenu : CMonoBehaviour
	{
		#region public functions
		
		/// <summary>
		/// Obsluha tlacitka respawn
		/// </summary>
		public void ButtonRespawnAction()
		{
			CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(new EventHitBuilder().
		                                       SetEventCategory("Game")
		                                       .SetEventAction("Player Respawned")
		                                       .SetEventValue(0));

            CSingleton<CGameController>.Instance.playerManager.Respawn();
			
			// Closing the last open menu lets the in-game manager unpause, but only when no popup
			// remains open.
			CSingleton<CGameController>.Instance.menuManager.CloseCurrentMenu();
		}
		
		/// <summary>
		/// Obsluha tlacitka load game
		/// </summary>
		public void ButtonLoadGameMenuAction()
		{
            CSingleton<CGameController>.Instance.menuManager.OpenMenu((int)EGameMenuId.InGame_LoadGame);
        }

        /// <summary>
        /// Obsluha tlacitka zpet do menu
        /// </summary>
        public void ButtonBackToMainMenuAction()
        {
            CSingleton<CGameController>.Instance.GoToMainMenu();
        }

		#endregion
	}
}
