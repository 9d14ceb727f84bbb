using System;
using System.Collections.Generic;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A stack of open menus and popups, keyed by int ids. Subclasses call Init from their own
    /// Awake; the base has none. Only the top menu is shown; popups show over the menus without
    /// hiding them.
    /// </summary>
    public class CMenuManager : MonoBehaviour
    {
        #region fields

        protected bool isInited;

        /// <summary>
        /// Open menus, the top one last.
        /// </summary>
        protected List<CMenuBase> openedMenus = new List<CMenuBase>();

        /// <summary>
        /// Open popups, the top one last.
        /// </summary>
        private readonly List<CMenuBase> openedPopups = new List<CMenuBase>();

        /// <summary>
        /// Every menu and popup found under the manager.
        /// </summary>
        private readonly List<CMenuBase> menus = new List<CMenuBase>();

        private Action<string> sendScreenHit;

        // The state the events last announced, so that each fires only on the first open and
        // the last close, even when a menu's OnClose opens another one.
        private bool menusAnnounced;
        private bool popupsAnnounced;
        #endregion

        #region events

        public event Action OnAllMenusClosed;
        public event Action OnFirstMenuOpend;
        public event Action OnAllPopupsClosed;
        public event Action OnFirstPopupsOpen;
        #endregion

        #region properties

        /// <summary>
        /// A menu is open; up to date before the events above are raised.
        /// </summary>
        public bool IsActive
        {
            get { return openedMenus.Count > 0; }
        }

        /// <summary>
        /// A popup is open; up to date before the events above are raised.
        /// </summary>
        public bool IsPopupsActive
        {
            get { return openedPopups.Count > 0; }
        }
        #endregion

        #region methods

        /// <summary>
        /// Finds the menus under the manager (inactive ones too) and closes them all.
        /// </summary>
        protected void Init()
        {
            menus.Clear();
            menus.AddRange(GetComponentsInChildren<CMenuBase>(true));
            foreach (CMenuBase menu in menus)
            {
                menu.manager = this;
                menu.gameObject.SetActive(false);
            }

            openedMenus.Clear();
            openedPopups.Clear();
            isInited = true;
        }

        /// <summary>
        /// The menu shown when no other is open; none (0) in the base.
        /// </summary>
        public virtual int GetBaseMenuId()
        {
            return 0;
        }

        /// <summary>
        /// pSendScreenHit gets the name of each menu that opens.
        /// </summary>
        protected void SetGoogleAnalytics(Action<string> pSendScreenHit)
        {
            sendScreenHit = pSendScreenHit;
        }

        public void OpenMenu(int pId)
        {
            OpenMenu(pId, true, true);
        }

        /// <summary>
        /// Hides the top menu and shows pId over it. pPlaySound plays the click; the controls are
        /// stopped by the subclasses' events (the game's pause), so pDisableControlls adds nothing.
        /// </summary>
        public void OpenMenu(int pId, bool pPlaySound, bool pDisableControlls)
        {
            CMenuBase menu = FindMenu(pId);
            if (menu == null || (IsActive && openedMenus[openedMenus.Count - 1] == menu))
                return;

            if (IsActive)
                openedMenus[openedMenus.Count - 1].gameObject.SetActive(false);

            // A menu already lower in the stack moves to the top.
            openedMenus.Remove(menu);
            openedMenus.Add(menu);
            Show(menu, pPlaySound);
        }

        /// <summary>
        /// Opens a popup over the open menus and returns it.
        /// </summary>
        public CMenuBase OpenPopup(int pId, bool playSound, bool disableControlls)
        {
            CMenuBase popup = FindMenu(pId);
            if (popup == null || openedPopups.Contains(popup))
                return popup;

            openedPopups.Add(popup);
            Show(popup, playSound);
            return popup;
        }

        /// <summary>
        /// Closes the menu or popup pId wherever it is in the stacks.
        /// </summary>
        public void CloseMenu(int pId)
        {
            CMenuBase menu = openedPopups.Find(m => m.GetMenuId() == pId) ?? openedMenus.Find(m => m.GetMenuId() == pId);
            if (menu != null)
                Close(menu);
        }

        /// <summary>
        /// Closes the top popup, or when there is none the top menu.
        /// </summary>
        public void CloseCurrentMenu()
        {
            if (IsPopupsActive)
                Close(openedPopups[openedPopups.Count - 1]);
            else if (IsActive)
                Close(openedMenus[openedMenus.Count - 1]);
        }

        private CMenuBase FindMenu(int pId)
        {
            CMenuBase menu = menus.Find(m => m.GetMenuId() == pId);
            if (menu == null)
                CDebug.LogWarning("No menu " + pId + " under " + name);
            return menu;
        }

        private void Show(CMenuBase pMenu, bool pPlaySound)
        {
            pMenu.gameObject.SetActive(true);
            if (pPlaySound && !CCraftingDead.IsNull && CCraftingDead.Instance.soundManager != null)
                CCraftingDead.Instance.soundManager.AudioHandle.PlaySound(EOthersSound.ButtonClick, false, true);

            pMenu.NotifyOpened();
            sendScreenHit?.Invoke(pMenu.GetMenuString());
            RaiseEvents();
        }

        /// <summary>
        /// Hides pMenu and, when it was the top menu, shows the one below again.
        /// </summary>
        private void Close(CMenuBase pMenu)
        {
            List<CMenuBase> stack = openedPopups.Contains(pMenu) ? openedPopups : openedMenus;
            bool wasTop = stack[stack.Count - 1] == pMenu;
            stack.Remove(pMenu);
            pMenu.gameObject.SetActive(false);
            if (wasTop && stack == openedMenus && IsActive)
                openedMenus[openedMenus.Count - 1].gameObject.SetActive(true);

            // The menu's hooks may open another menu (options reopens the pause menu).
            pMenu.NotifyClosed(!wasTop);
            RaiseEvents();
        }

        /// <summary>
        /// Raises the events where the state has changed since they last announced it.
        /// </summary>
        private void RaiseEvents()
        {
            if (menusAnnounced != IsActive)
            {
                menusAnnounced = IsActive;
                (menusAnnounced ? OnFirstMenuOpend : OnAllMenusClosed)?.Invoke();
            }

            if (popupsAnnounced != IsPopupsActive)
            {
                popupsAnnounced = IsPopupsActive;
                (popupsAnnounced ? OnFirstPopupsOpen : OnAllPopupsClosed)?.Invoke();
            }
        }
        #endregion
    }
}
