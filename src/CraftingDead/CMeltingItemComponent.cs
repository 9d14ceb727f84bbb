/*
 * Shows one entry of the melting menu: a block's sprite, its translated name and its energy value,
 * plus a produce time for products. Init fills the entry from CConfigMelting, and ChangeItemInfo
 * later switches between the fuel view and the product view using the stored Type and ProductTime.
 * A click is passed on to the melting manager, and SetActive shows, hides or fades the entry.
 */
namespace CraftingDead {
    using UnityEngine;
    using UnityEngine.UI;
    using SolvoTix;

    public class CMeltingItemComponent : CMonoBehaviour {

        #region FIELDS

        [SerializeField]
        [Tooltip( "Obrazek polozky" )]
        private Image itemImage;

        [SerializeField]
        [Tooltip( "Nazev polozky" )]
        private CTextTranslation itemName;

        [Tooltip( "Kolik energie potrebuje/nabizi (produkt/zdroj)")]
        [SerializeField]
        private Text energyAmountText;

        [Tooltip( "Jak dlouho se bude craftit" )]
        [SerializeField]
        private Text timeText;

        [SerializeField]
        [Tooltip( "Reference na gameobjekt komponenty s casem" )]
        private GameObject timeObject;

        /// <summary>
        /// Fetched in Init, so Select works only after Init has run.
        /// </summary>
        private CMeltingManager meltingManager;

        private Image image;

        #endregion

        #region PROPERTIES

        public EBlockType Type {
            get;
            private set;
        }

        public float ProductTime {
            get;
            private set;
        }

        public bool IsActive {
            get;
            private set;
        }

        #endregion

        #region UNITY_FUNCTIONS

        public void Awake() {
            CAssert.AutoCheck( this, EObjectsToCheck.All, EPublicFieldsSettings.All );
        }

        #endregion

        #region PUBLIC_FUNCTIONS

        /// <summary>
        /// Inicializuje MeltingComponent
        /// </summary>
        /// <param name="pMeltingProduct">Typ itemu</param>
        /// <param name="pIsEnergyItem">Je to item nebo palivo</param>
        public void Init( EBlockType pMeltingProduct, bool pIsEnergyItem ) {
            this.meltingManager = CSingleton<CGameController>.Instance.crossMenu.GetMeltingManager();
            this.image = this.GetComponent<Image>();
            this.Type = pMeltingProduct;
            this.itemImage.sprite = CConfigBlocks.GetBlockSprite( pMeltingProduct );
            // The translation key is built from the enum name of the block type.
            this.itemName.key = "CrossMenu.MeltingItem." + pMeltingProduct.ToString();
            CConfigMelting.meltingCombosProduct.TryGetValue( pMeltingProduct, out var product );
            int energy = 0;
            // A fuel entry hides the time row and shows its meltingEnergy value. A product entry
            // keeps the time row and shows meltingCombosEnergy. A missing key leaves the energy at
            // 0.
            if( pIsEnergyItem ) {
                this.timeObject.SetActive( false );
                CConfigMelting.meltingEnergy.TryGetValue( pMeltingProduct, out energy );
            } else {
                this.ProductTime = product.produceTime;
                // The digits after the colon are hundredths of the time value, not seconds; for
                // example, 3.5 is shown as "03:50".
                int decimals = ( int ) ( ( product.produceTime - ( int ) product.produceTime ) * 100 );
                this.timeText.text = ( ( int ) product.produceTime ).ToString( "00" ) + ":" + decimals.ToString( "00" );
                CConfigMelting.meltingCombosEnergy.TryGetValue( pMeltingProduct, out energy );
            }
            this.energyAmountText.text = energy.ToString();
        }

        /// <summary>
        /// Switching an entry that was set up as fuel into the product view shows "00:00", because
        /// its ProductTime was never set.
        /// </summary>
        public void ChangeItemInfo( bool pIsEnergy ) {
            int energy;
            if( pIsEnergy ) {
                this.timeObject.SetActive( false );
                CConfigMelting.meltingEnergy.TryGetValue( this.Type, out energy );
            } else {
                this.timeObject.SetActive( true );
                int decimals = ( int ) ( ( this.ProductTime - ( int ) this.ProductTime ) * 100 );
                this.timeText.text = ( ( int ) this.ProductTime ).ToString( "00" ) + ":" + decimals.ToString( "00" );
                CConfigMelting.meltingCombosEnergy.TryGetValue( this.Type, out energy );
            }
            this.energyAmountText.text = energy.ToString();
        }

        /// <summary>
        /// Zvyrazni tuto komponentu
        /// </summary>
        public void Select() {
            this.meltingManager.OnSelectItem( this );
        }

        /// <summary>
        /// Je item aktivni nebo ne
        /// </summary>
        /// <param name="pActive">Je Aktivni</param>
        /// <param name="pIntensity">Jaka bude pruhlednost itemu</param>
        public void SetActive( bool isActivePrefab, bool pActive = false, float pIntensity = 1 ) {
            // A hidden entry keeps its previous IsActive and alpha.
            this.gameObject.SetActive( isActivePrefab );
            if( !isActivePrefab ) {
                return;
            }

            this.IsActive = pActive;
            // IsActive has already been updated here. An out-of-range intensity is only logged and
            // the alpha stays as it was.
            if( pIntensity < 0 || pIntensity > 1 ) {
                Debug.Log( "Hodnota pruhlednosti musi byt v rozmezi 0 a 1" );
                return;
            }

            // Both the background image and the item image get the same alpha. The background
            // comes from Init, so Init must run first.
            Color c = this.image.color;
            c.a = pIntensity;
            this.image.color = c;
            c = this.itemImage.color;
            c.a = pIntensity;
            this.itemImage.color = c;            
        }

        #endregion

    }
}
