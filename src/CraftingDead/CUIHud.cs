using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CUIHud : CMonoBehaviour
	{
        /// <summary>
        /// Lock states freeze visibility, so SetHud and SetHudObject skip them until
        /// UnlockVisibility runs.
        /// </summary>
        public enum EVisibleState
        {
			NotSet,
            Visible,
            Invisible,
            LockVisible,
            LockInvisible
        }

        #region member variables

        /// <summary>
        /// Povinne. Reference na vsetky menu.
        /// </summary>
        [SerializeField]
        [Tooltip("Povinne. Reference na vsetky menu.")]
        private GameObject[] hudObjects;
		/// <summary>
		/// Pozadie reklamneho banneru
		/// </summary>
		[Tooltip("Pozadie reklamneho banneru")]
		[SerializeField]
		private RectTransform bannerBackground;

        private CInGameMenuManager menuManager;
        /// <summary>
        /// Holds one state per element of hudObjects, in the same order.
        /// </summary>
        private EVisibleState[] hudObjectsState;

		private float	originYOffsetMax;
		
		#endregion
		#region private functions
		
		void Awake()
		{
            CAssert.AutoCheck(this);

			int 	length	= hudObjects.Length;

			// Stays 0 until a banner loads; OnBannerClosed restores whatever was stored here.
			originYOffsetMax	= 0;
			
			menuManager	= CSingleton<CGameController>.Instance.menuManager;

            hudObjectsState = new EVisibleState[length];
			
			for(int i = 0; i < length; i++)
			{
                // The initial state comes from the active flag in the scene, so NotSet is never
                // set here.
                hudObjectsState[i] = hudObjects[i].activeSelf ? EVisibleState.Visible : EVisibleState.Invisible;
			}
		}
		
		#endregion
		#region public functions
		
		/// <summary>
		/// Pri stisku tlacitka menu
		/// </summary>
		public void ButtonPausaMenuAction()
		{
            menuManager.OpenMenu((int)EGameMenuId.InGame_Pausa);
		}
		
		/// <summary>
		/// Nastavi hud, buď viditelný nat neviditelný
		/// </summary>
		/// <param name="pToggle">If set to <c>true</c> p toggle.</param>
		public void SetHud(bool pToggle)
		{
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                // Locked elements keep their visibility.
                if (!isLocked(hudObjectsState[i]))
                {
                   hudObjects[i].SetActive(pToggle);
                }
            }
		}

        /// <summary>
        /// Odemkne hud (nastavi mod odemceni na vsech elementech)
        /// </summary>
        public void UnlockVisibilityAll()
        {
            // Passing true for pLockAll means the object argument is ignored and every element is
            // unlocked.
            UnlockVisibility(gameObject, true);
        }

        /// <summary>
        /// Zamkne hud (nastavi mod zamknuti na vsech elementech)
        /// </summary>
        public void LockVisibilityAll()
        {
            LockVisibility(gameObject, true);
        }

        /// <summary>
        /// Odemkne Nastaveni zobrazitelnosti tohoto elementu
        /// </summary>
        /// <param name="pHudObject">Element pro odemceni</param>
        /// <param name="pLockAll">Pokud <c>true</c> tak pLockfieHudObject bude ignorovan</param>
        public void UnlockVisibility(GameObject pHudObject, bool pLockAll = false)
        {
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                // With pLockAll false, only the first matching element changes; then the loop
                // stops.
                if (pHudObject == hudObjects[i] || pLockAll)
                {
                    // Unlocking returns each element to its plain state; NotSet, Visible and
                    // Invisible stay as they are.
                    switch (hudObjectsState[i])
                    {
                        case EVisibleState.LockVisible:
                            hudObjectsState[i] = EVisibleState.Visible;
                            break;

                        case EVisibleState.LockInvisible:
                            hudObjectsState[i] = EVisibleState.Invisible;
                            break;
                    }

                    if (!pLockAll)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zamkne Nastaveni zobrazitelnosti tohoto elementu
        /// </summary>
        /// <param name="pHudObject">Element pro zamknuti</param>
        /// <param name="pLockAll">Pokud <c>true</c> tak pLockfieHudObject bude ignorovan</param>
        public void LockVisibility(GameObject pHudObject, bool pLockAll = false)
        {
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                if (pHudObject == hudObjects[i] || pLockAll)
                {
                    // Locking keeps the current visibility; NotSet and already locked states are
                    // left unchanged.
                    switch (hudObjectsState[i])
                    {
                        case EVisibleState.Visible:
                            hudObjectsState[i] = EVisibleState.LockVisible;
                            break;

                        case EVisibleState.Invisible:
                            hudObjectsState[i] = EVisibleState.LockInvisible;
                            break;
                    }

                    if (!pLockAll)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Nastavi viditelnost elementu hudu
        /// </summary>
        /// <param name="pHudObject">Hud objekt</param>
        /// <param name="pToogle">Pokud <c>true</c> tak element bude viditelny</param>
        /// <param name="pSetOnlyState">Pokud <c>true</c> tak se nenastavi <c>SetActive</c>. Nastavi se pouze stav, podle ktereho se nastavi stav pri pristim nacitani</param>
        public void SetHudObject(GameObject pHudObject, bool pToogle, bool pSetOnlyState = false)
        {
            SetHudObject(pHudObject, pToogle ? EVisibleState.Visible : EVisibleState.Invisible, pSetOnlyState);
        }

        /// <summary>
        /// Nastavi viditelnost elementu hudu
        /// </summary>
        /// <param name="pHudObject">Hud objekt</param>
        /// <param name="pToogle">Pokud <c>true</c> tak element bude viditelny</param>
        /// <param name="pSetOnlyState">Pokud <c>true</c> tak se nenastavi <c>SetActive</c>. Nastavi se pouze stav, podle ktereho se nastavi stav pri pristim nacitani</param>
        public void SetHudObject(GameObject pHudObject, EVisibleState pToggle, bool pSetOnlyState = false)
        {
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                if (pHudObject == hudObjects[i])
                {
                    // A locked element ignores both the visibility change and the state change.
                    if (!isLocked(hudObjectsState[i]))
                    {
                        if (!pSetOnlyState)
                        {
                            // With NotSet the element keeps its current active flag.
                            pHudObject.SetActive(convertEVisibleStateToBool(pHudObject.activeSelf, pToggle));
                        }

                        // The state is saved even with pSetOnlyState true, so the next
                        // LoadHudState applies it.
                        hudObjectsState[i] = pToggle;
                    }
                }
            }
        }

        /// <summary>
        /// Ulozi stav vsech elementu hudu a ty, ktere jsou zamknute na konkretni stav se rozsviti/zhasnou
        /// </summary>
        public void SaveHudState()
        {
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                // Locked elements keep their locked state and are not overwritten by their current
                // visibility.
                if (!isLocked(hudObjectsState[i]))
                {
                    hudObjectsState[i] = hudObjects[i].activeSelf ? EVisibleState.Visible : EVisibleState.Invisible;
                }
            }
        }

        /// <summary>
        /// Nastavi vsem elementum hudu pozadovany stav
        /// </summary>
        /// <param name="pSetIfNotDefined">Pokud <c>true</c> tak se ukladaji prvky bez ulozeneho stavu, patrne <c>true</c></param>
        public void LoadHudState(bool pSetIfNotDefined = true)
        {
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                GameObject  hudObject   = hudObjects[i];

                // With pSetIfNotDefined true, NotSet elements are shown; otherwise they keep their
                // current active flag.
                if (pSetIfNotDefined && hudObjectsState[i] == EVisibleState.NotSet)
                {
                    hudObject.SetActive(true);
                }
                else
                {
                    hudObject.SetActive(convertEVisibleStateToBool(hudObject.activeSelf, hudObjectsState[i]));
                }
            }
        }
			
		/// <summary>
		/// Schova vsechny ovladaci prvky hudu a pri pristim nacitani obnovi puvodni stav
		/// </summary>
		public void HideHud()
		{
            // The state must be saved before hiding; otherwise LoadHudState would restore
            // everything as hidden.
            SaveHudState();
			SetHud(false);
		}

        /// <summary>
        /// Pokud <c>true</c> tak by mel byt element zobrazen
        /// </summary>
        /// <returns><c>true</c> pokud by mel by element zobrazen</returns>
        /// <param name="pActualState">Aktualni stav elementu</param>
        /// <param name="pVisibleState">Stav obrazovky</param>
        private bool convertEVisibleStateToBool(bool pActualState, EVisibleState pVisibleState)
        {
            switch (pVisibleState)
            {
                case EVisibleState.Visible:
                case EVisibleState.LockVisible:
                    return true;

                case EVisibleState.Invisible:
                case EVisibleState.LockInvisible:
                    return false;

                case EVisibleState.NotSet:
                    return pActualState;

                // Unknown states count as visible.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Bude-li <c>true</c> tak je element zamknut
        /// </summary>
        /// <returns><c>true</c>, pokud element neni mozno zmenit</returns>
        /// <param name="pState">Stav</param>
        private bool isLocked(EVisibleState pState)
        {
            switch (pState)
            {
                case EVisibleState.LockVisible:
                case EVisibleState.LockInvisible:
                    return true;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Je tento element zamknut na konkretni stav?
        /// </summary>
        /// <returns><c>true</c>, pokud element neni mozno zmenit</returns>
        /// <param name="pHudObject">Element, se kterym se ma pracovat</param>
        public bool IsLocked(GameObject pHudObject)
        {
            for (int i = 0, length = hudObjects.Length; i < length; i++)
            {
                if (pHudObject == hudObjects[i])
                {
                    return isLocked(hudObjectsState[i]);
                }
            }

            // An object outside hudObjects is reported as unlocked.
            return false;
        }
		
		/// <summary>
		/// Pokud je nacten banner, tak ostatni menu je potreba odsunout dolu
		/// </summary>
		/// <param name="pBannerSize">Pozice banneru</param>
		public void OnBannerLoaded(Vector2 pBannerSize)
		{
			// Converts banner pixels to a 768-unit reference height; for example, 100 px on a 1536
			// px screen becomes 50 units.
			float 			bannerHeight	= pBannerSize.y / Screen.height * 768;
			RectTransform 	transformRect	= transform as RectTransform;

			// The original offset is stored so OnBannerClosed can restore it; a second call
			// without a close in between overwrites it.
			originYOffsetMax		= transformRect.offsetMax.y;
			// Lowers the top edge of the HUD by the banner height.
			transformRect.offsetMax	= new Vector2(transformRect.offsetMax.x, -1 * bannerHeight);

            Vector2         backgroundSize  = bannerBackground.sizeDelta;

            backgroundSize.y        = bannerHeight;
            bannerBackground.sizeDelta = backgroundSize;

			bannerBackground.gameObject.SetActive(true);
		}

		/// <summary>
		/// Pokud je zavren banner, je hud vraceni zpatky na puvodni pozici
		/// </summary>
		public void OnBannerClosed()
		{
			RectTransform 	transformRect	= transform as RectTransform;

			// Restores the stored offset, which is 0 if no banner was ever loaded.
			transformRect.offsetMax	= new Vector2(transformRect.offsetMax.x, originYOffsetMax);

			bannerBackground.gameObject.SetActive(false);
		}

		#endregion
	}
}
