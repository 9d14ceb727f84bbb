/*
 * Fills one entry of a crafting list from configuration and then controls how it looks. Init must
 * run first: it caches the crafting manager and the item's own Image, which Select and SetActive
 * later use. Init reads the combo's category tab and crafting source to pick icons and a stat
 * value. It also formats the product time as whole seconds and hundredths. SetActive shows or
 * hides the entry and fades three of its images by one alpha value.
 */
namespace CraftingDead
{
	using System;
	using SolvoTix;
	using UnityEngine;
	using UnityEngine.Assertions;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using Debug = UnityEngine.Debug;

	public class CCraftingItemComponent : CMonoBehaviour
	{
		[SerializeField]
		[Tooltip("Obrazek polozky")]
		private Image itemImage;

		[SerializeField]
		[Tooltip("Nazev polozky")]
		private CTextTranslation itemName;

		[SerializeField]
		[Tooltip("Ikona vlastnosti polozky")]
		private Image abilityIcon;

		[SerializeField]
		[Tooltip("Ikona pozadovaneho zdroje crafteni")]
		private Image sourceIcon;

		[SerializeField]
		[Tooltip("Seznam pouzitelnych ikon vlastnosti polozky")]
		private Sprite[] abilityIcons;

		[SerializeField]
		[Tooltip("Seznam pouzitelnych ikon zdroje crafteni")]
		private Sprite[] sourceIcons;

		[SerializeField]
		[Tooltip("Hodnota vlastnosti polozky")]
		private Text abilityNum;

		[SerializeField]
		[Tooltip("Jak dlouho se bude craftit")]
		private Text productTime;

		[SerializeField]
		[Tooltip("Transform komponenty s casem")]
		private Transform timeTransform;

		private CCraftingManager craftingManager;

		/// <summary>
		/// Set in Init and not changed afterwards.
		/// </summary>
		public ECraftingCombo CraftCombo { get; private set; }

		/// <summary>
		/// Seeded in Init from the combo's favorite info; callers may overwrite it afterwards.
		/// </summary>
		public  bool      IsFavorite { get; set; }
		public  EBlockType   Type       { get; private set; }
		public  float     ProductTime    { get; private set; }
		private Image     image;
		/// <summary>
		/// Shared by all entries. It lifts the time display by 20 units on y when there is no
		/// source icon to show.
		/// </summary>
		private static Vector3 noSourceTimeShift = new Vector3(0, 20, 0);


		public bool IsActive { get; private set; }

		public void Awake()
		{
			// Check if all public fields have been set.
			CAssert.AutoCheck(this);
		}

		public void Init(ECraftingCombo pCraftCombo, EBlockType pType)
		{
			this.craftingManager = CSingleton<CGameController>.Instance.crossMenu.GetCraftManager();
			this.image           = GetComponent<Image>();
			this.CraftCombo      = pCraftCombo;
			this.itemImage.sprite = CConfigBlocks.GetBlockSprite(pType);
			// The translation key is built from the enum's name, so each block type needs a
			// matching entry under this prefix.
			this.itemName.key   = "CrossMenu.CraftItem." + pType;

			// The ability sprite is picked by fixed index: 0 Block, 1 Food, 2 Armor, 3 Weapon. The
			// abilityIcons array needs at least four sprites, in that order. For any other tab,
			// both the icon and the number keep their previous values.
			switch (CConfigCrafting.GetComboCategoryTab(pCraftCombo)) {
				case ECraftingTab.Block:
					this.abilityIcon.sprite = this.abilityIcons[0];
					this.abilityNum.text    = CConfigBlocks.GetBlockData(pType).maxHealth.ToString();
					break;
				case ECraftingTab.Food:
					this.abilityIcon.sprite = this.abilityIcons[1];
					this.abilityNum.text    = CConfigBlocks.GetFoodData(pType).ToString();
					break;
				case ECraftingTab.Armor:
					this.abilityIcon.sprite = this.abilityIcons[2];
					this.abilityNum.text    = CConfigBlocks.GetBlockData(pType).maxHealth.ToString();
					break;
				case ECraftingTab.Weapon:
					this.abilityIcon.sprite = this.abilityIcons[3];
					this.abilityNum.text    = CConfigWeapons.GetWeaponInfo(pType).damage.ToString();
					break;
			}

			CConfigCrafting.craftingCombosProducts.TryGetValue(pCraftCombo, out var product);
			this.ProductTime = product.produceTime;

			// For example, a produceTime of 3.75 gives 3 whole seconds and 75 hundredths, which
			// shows as "03:75".
			var hundredths = (int)((product.produceTime - (int)product.produceTime) * 100);
			this.productTime.text = ((int)product.produceTime).ToString("00") + ":" + hundredths.ToString("00");

			switch (CConfigCrafting.GetComboSource(pCraftCombo)) {
				case ECraftingSource.CraftingTable:
					this.sourceIcon.sprite = this.sourceIcons[0];
					this.sourceIcon.enabled         = true;
					break;
				case ECraftingSource.Furnace:
					this.sourceIcon.sprite = this.sourceIcons[1];
					this.sourceIcon.enabled         = true;
					break;
				default:
					this.sourceIcon.enabled =  false;
					// The shift is added to the current local position rather than assigned. Each
					// Init that reaches this case moves the time display by another 20.
					this.timeTransform.localPosition += CCraftingItemComponent.noSourceTimeShift;
					break;
			}

			this.Type       = pType;
			this.IsFavorite = CConfigCrafting.GetComboFavoriteInfo(pCraftCombo);
		}

		public void Select()
		{
			// Depends on craftingManager, which Init assigns, so Select must not run before Init.
			this.craftingManager.OnSelectItem(this);
		}

		/// <summary>
		/// isActivePrefab shows or hides the whole object. pActive sets IsActive. pIntensity is the
		/// alpha given to the background, item image and ability icon. The source icon and the
		/// texts are not faded.
		/// </summary>
		public void SetActive(bool isActivePrefab, bool pActive = false, float pIntensity = 1)
		{
			gameObject.SetActive(isActivePrefab);

			if (!isActivePrefab)
			{
				// Returning here leaves IsActive at its previous value while the entry is hidden.
				return;
			}

			IsActive = pActive;
			// IsActive is already updated at this point. An out-of-range intensity only skips the
			// alpha changes.
			if (pIntensity < 0 || pIntensity > 1)
			{
				Debug.Log("Hodnota pruhlednosti musi byt v rozmezi 0 a 1");
				return;
			}

			// Color is a struct, so each color is copied, edited and assigned back.
			var color = this.image.color;
			color.a    = pIntensity;
			this.image.color = color;

			color                = this.itemImage.color;
			color.a               = pIntensity;
			this.itemImage.color = color;

			color                  = this.abilityIcon.color;
			color.a                 = pIntensity;
			this.abilityIcon.color = color;
		}
	}
}
