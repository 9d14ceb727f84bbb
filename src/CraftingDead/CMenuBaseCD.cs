using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	/// <summary>
	/// Menu base for pausing menus, keyed by EGameMenuId; menuOnClose names the menu to reopen
	/// afterwards.
	/// </summary>
	public class CMenuBaseCD : CMenuBase
	{
		#region member variables

		/// <summary>
		/// Identifikace tohoto menu
		/// </summary>
		[SerializeField ]
		[Tooltip("Identifikace tohoto menu")]
		private EGameMenuId 		id;
		/// <summary>
		/// Otevre menu po zavreni tohoto menu
		/// </summary>
		[SerializeField ]
		[Tooltip("Otevre menu po zavreni tohoto menu")]
		protected EGameMenuId 		menuOnClose;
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
		/// Closes this particular menu, whereas CloseCurrentMenu closes whichever menu is on top.
		/// </summary>
		public void buton_CloseActualMenu()
		{
			CloseThisMenu();
		}
		
		public void CloseCurrentMenu()
		{
            // Closes the top menu of the manager, which may not be this menu.
            manager.CloseCurrentMenu();
		}
		
		#endregion
	}
}
