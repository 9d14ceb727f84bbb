namespace CraftingDead {
	
	/// <summary>	Popup menu of request for a grading. </summary>
	public class CRateMenuPopup : CMenuPopupCD {
		/// <summary>	Action in button evaluation click. </summary>
		public void ButtonRate() {
			// Rating logs both the store visit and a dialog close, so the close count also
			// includes players who went to rate.
			SolvoTix.CSingleton<CCraftingDead>.Instance.LogRateUsDialogGoStore(GetMenuString());
			SolvoTix.CSingleton<CCraftingDead>.Instance.LogRateUsDialogClose(GetMenuString());

			// The popup is closed before the store link opens, so it is already gone when the
			// player returns to the game.
			manager.CloseCurrentMenu();
			UnityEngine.Application.OpenURL( SolvoTix.CSolvoTix.GetGooglePlayURL() );
		}

		void Update() {
			// The Escape key counts as "Later", not as a rating.
			if( UnityEngine.Input.GetKeyDown( UnityEngine.KeyCode.Escape ) ) {
				ButtonLater();
			}
		}

		/// <summary>	Action after click on a button for the evaluation at a later time. </summary>
		public void ButtonLater() {
			SolvoTix.CSingleton<CCraftingDead>.Instance.LogRateUsDialogClose(GetMenuString());

			manager.CloseCurrentMenu();
		}
	}
}
