using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CUIRenameMenu : MonoBehaviour
	{
		#region member variables
		
		/// <summary>
		/// Povinne. Zadavany text
		/// </summary>
		[SerializeField]
		[Tooltip("Povinne. Zadavany text")]
		private InputField 	inputField;
		
		#endregion
		#region Unity functions

		void OnEnable()
		{
            // The field is filled with the current world name each time it opens, so unsaved edits
            // are discarded.
            inputField.text = CSingleton<CGameController>.Instance.world.worldName;
		}

		#endregion
		#region public functions

		/// <summary>
		/// Obsluha kliknuti na tlacitko potvrdit
		/// </summary>
		public void ButtonRenameGameAction()
		{
            // The name is set on both the live world and the storage to keep them in step, only if
            // the storage takes it.
            if (CSingleton<CCraftingDead>.Instance.storage.SetNewWorldName(inputField.text))
                CSingleton<CGameController>.Instance.world.SetName(inputField.text);

			// Both buttons close the menu through the manager, so the pause handling there runs.
			CloseMenu();
		}

		/// <summary>
		/// Obsluha kliknuti na tlacitko zpet do hry
		/// </summary>
		public void ButtonBackToGameAction()
		{
			CloseMenu();
		}

		/// <summary>
		/// Zavre se menu
		/// </summary>
		private void CloseMenu()
		{
            CSingleton<CGameController>.Instance.menuManager.CloseCurrentMenu();
		}
		
		#endregion
	}
}
