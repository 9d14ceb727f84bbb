using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CInGameMenuManager : CMenuManagerCD 
	{
		#region properties

		/// <summary>
		/// Je otevrene v menu smrti
		/// </summary>
		public bool IsInDeathMenu
		{
			get { return GetActualMenuId()	== EGameMenuId.InGame_Death; }
		}

		public bool EnableRateMenu
		{ get; set;}

		public bool IsInPromoMenu
		{
			get { return GetActualMenuId()	== EGameMenuId.Promo; }
		}
		
		#endregion

		#region private functions
		
		void Awake()
		{
			CAssert.AutoCheck(this);

			// The rate menu starts disabled on every load.
			EnableRateMenu = false;

			Init();

			OnAllMenusClosed += delegate {
                // Mends unpausing while a popup is still open: only when neither kind is.
                if (!IsInAnyMenu) CSingleton<CGameController>.Instance.SetPause(false);
			};

			OnFirstMenuOpend += delegate {
                CSingleton<CGameController>.Instance.SetPause(true);
			};

			OnAllPopupsClosed += delegate {
                // Mends unpausing while the pause menu is still open: only when no menu is.
                if (!IsInAnyMenu) CSingleton<CGameController>.Instance.SetPause(false);
			};

			OnFirstPopupsOpen += delegate {
                CSingleton<CGameController>.Instance.SetPause(true);
			};

			SetGoogleAnalytics(CSingleton<CCraftingDead>.Instance.ga.SendScreenHit);
		}
		
		#endregion
		#region properties

		/// <summary>
		/// Vraci, jestli je otevrene nejake menu
		/// </summary>
		public bool IsInAnyMenu
		{
			// True while any menu or any popup is open.
			get { return IsActive || IsPopupsActive; }
		}

		#endregion
	}
}
