/*
 * Switch button that cycles the graphics quality preset. Each time it is enabled it restores the
 * last index from player prefs, and each change stores that index in settings and prefs.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CQualityButton : CSwitchButtonBase 
	{
		#region member variables
		
		/// <summary>
		/// Reference na manager nastaveni
		/// </summary>
		[Tooltip("Reference na manager nastaveni")]
		[SerializeField]
		private CUIOptionsMenu 		optionsMenu;
		
		#endregion
		#region protected functions
		
		protected void Awake()
		{
			CAssert.AutoCheck(this);
			
			base.Awake();
		}

        private void OnEnable()
        {
            currentComponentIndex = CPlayerPrefsX.GetInt("LastQualityGFX", 0);
        }
		
		protected override void RefreshComponent ()
		{	
			CSingleton<CCraftingDead>.Instance.settings.Quality = currentComponentIndex;
            CPlayerPrefsX.SetInt("LastQualityGFX", currentComponentIndex);

			// SetQualitySettings reads settings.Quality, so the new value has to be written before
			// this call.
			optionsMenu.SetQualitySettings();
		}
		
		#endregion
	}
}
