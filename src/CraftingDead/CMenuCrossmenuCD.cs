/*
 * Non-pausing menu that hides the in-game HUD while it is open, saving the HUD's visibility first,
 * and restores that saved state when it closes.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CMenuCrossmenuCD : CNonPauseMenuBaseCD
	{
		#region protected functions
		
		protected override void OnOpen ()
		{
			CSingleton<CGameController>.Instance.hudMenu.HideHud();
			
			base.OnOpen ();
		}

		protected override void OnClose (bool pCloseInterupted)
		{
			CSingleton<CGameController>.Instance.hudMenu.LoadHudState();
			
			base.OnClose (pCloseInterupted);
		}
		
		#endregion
	
	}
}
