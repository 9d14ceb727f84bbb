/*
 * Gives UI button events a method with no arguments that plays the button-click sound through the
 * global sound manager.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CPlayClickSound : CMonoBehaviour
	{
		#region public functions

		/// <summary>
		/// Prehra zvuk tlacitka
		/// </summary>
		public void PlayButtonSound()
		{
			CSingleton<CCraftingDead>.Instance.soundManager.AudioHandle.PlaySound(EOthersSound.ButtonClick, false, true);
		}
		
		#endregion
	}
}
