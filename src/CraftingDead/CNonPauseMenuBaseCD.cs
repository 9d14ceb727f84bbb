using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	/// <summary>
	/// Base for menus that stop only movement, keyed by ENonpauseMenu, a separate id space from
	/// EGameMenuId.
	/// </summary>
	public class CNonPauseMenuBaseCD : CMenuBase
	{
		#region member variables

		/// <summary>
		/// Identifikace tohoto menu
		/// </summary>
		[SerializeField ]
		[Tooltip("Identifikace tohoto menu")]
		private ENonpauseMenu 		id;
		/// <summary>
		/// Otevre menu po zavreni tohoto menu
		/// </summary>
		[Tooltip("Otevre menu po zavreni tohoto menu")]
		[SerializeField ]
		protected ENonpauseMenu 		menuOnClose;
		
		#endregion
		
		#region public functions
		
		/// <summary>
		/// Vraci identifikaci tohoto menu
		/// </summary>
		/// <returns>Identifikace tohoto menu.</returns>
		public override int GetMenuId()
		{
			return (int) id;
		}
		
		/// <summary>
		/// Vraci string identifikace tohoto menu
		/// </summary>
		/// <returns>Identifikace tohoto menu ve stringu.</returns>
		public override string GetMenuString()
		{
			return id.ToString();
		}
		
		/// <summary>
		/// Closes this menu, not necessarily the top one.
		/// </summary>
		public void buton_CloseActualMenu()
		{
			CloseThisMenu();
		}
		
		#endregion
	}
}
