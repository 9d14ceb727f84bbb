using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	/// <summary>
	/// Confirm dialog that reports its id from the EGameMenuId enum.
	/// </summary>
	public class CMenuConfirmDialogCD : CMenuConfirmDialog
	{
		#region member variables
		
		[SerializeField]
		private EGameMenuId id;

		#endregion
		
		#region public functions
		
		/// <summary>
		/// Vraci identifikaci tohoto menu
		/// </summary>
		/// <returns>Identifikace tohoto menu.</returns>
		public override int GetMenuId()
		{
			// The enum is cast to int because the base manager keys menus by int.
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
		
		#endregion
	}
}
