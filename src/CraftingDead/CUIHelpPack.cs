using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CUIHelpPack : MonoBehaviour
	{
		#region member variables

		/// <summary>
		/// Reference na obrazky ziskatelnych itemu
		/// </summary>
		[Tooltip("Reference na obrazky ziskatelnych itemu")]
		[SerializeField]
		private Image[] 			itemsImage;
		/// <summary>
		/// Reference na text ziskatelnych itemu
		/// </summary>
		[Tooltip("Reference na text ziskatelnych itemu")]
		[SerializeField]
		private Text[] 				itemsAmount;
		/// <summary>
		/// Jake je maximalni mnozstvi predmetu
		/// </summary>
		[Tooltip("Jake je maximalni mnozstvi predmetu")]
		[SerializeField]
		private int[]				itemsMaxAmount;
		/// <summary>
		/// Jake je minimalni mnozstvi predmetu
		/// </summary>
		[Tooltip("Jake je minimalni mnozstvi predmetu")]
		[SerializeField]
		private int[]				itemsMinAmount;
		/// <summary>
		/// Jake typ bloku se priradi
		/// </summary>
		[Tooltip("Jake typ bloku se priradi")]
		[SerializeField]
		private EBlockType[] 		itemsBlockType;
		/// <summary>
		/// Z jake kategorie se blok vybere (pouze pokud neni specifikovany typ bloku)
		/// </summary>
		[Tooltip("Z jake kategorie se blok vybere (pouze pokud neni specifikovany typ bloku)")]
		[SerializeField]
		private EBlockCategory[] 	itemsBlockCategory;
		
		private SResource[] 		items;
		
		#endregion
		
		#region private functions
		
		void Awake()
		{
			// The item array is sized by the image count, so the other item arrays must be at
			// least that long.
			items	= new SResource[itemsImage.Length];
		}

		private void OnEnable()
		{
			// The items are rerolled every time the pack is shown.
			LoadItems();
		}

		#endregion
		
		#region public functions
		
		/// <summary>
		/// Pri stisku tlacitka NE
		/// </summary>
		public void NoButton()
		{
			CSingleton<CGameController>.Instance.menuManager.CloseCurrentMenu();
		}
		
		/// <summary>
		/// Pri stisku tlacitka OK
		/// </summary>
		public void OkButton()
		{
            // Items are added only in the callback after the ad; the menu is closed right away
            // without waiting for it.
            CSingleton<CCraftingDead>.Instance.adController.ShowAdForHelpPack(delegate
            {
                AddItems();
            });
			CSingleton<CGameController>.Instance.menuManager.CloseCurrentMenu();
		}

		/// <summary>
		/// Nastavi itemy do okynka
		/// </summary>
		private void LoadItems()
		{
			for(int i = 0, length = itemsImage.Length; i < length; i++)
			{
				// A block type of 0 means a random block is picked from the category.
				items[i].blockType	=	itemsBlockType[i] == EBlockType.None ? CConfigBlocks.GetRandomBlock(itemsBlockCategory[i])
                                                   : itemsBlockType[i];
                
				// A whole number from min to max, both included.
				items[i].amount		= Mathf.Max(UnityEngine.Random.Range(itemsMinAmount[i], itemsMaxAmount[i] + 1), itemsMinAmount[i]);
				
				itemsImage[i].sprite	= CConfigBlocks.GetBlockSprite(items[i].blockType);
				// Shows the amount as, for example, "3x".
				itemsAmount[i].text		= items[i].amount + "x";
			}
		}
		
		/// <summary>
		/// Prida itemy hracovi
		/// </summary>
		private void AddItems()
		{
			CPlayerManager playerManager	= CSingleton<CGameController>.Instance.playerManager;
			
			for(int i = 0, length = items.Length; i < length; i++)
			{
				// Gives exactly the items that were shown.
				playerManager.AddItem(items[i].blockType, items[i].amount);
			}
		}
		
		#endregion
	}
}
