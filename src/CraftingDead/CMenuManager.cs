using System;
using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A stack of open menus and popups, keyed by int ids. Subclasses call Init from their own
    /// Awake; the base has none.
    /// </summary>
    public class CMenuManager : MonoBehaviour
    {
        #region fields

        protected bool isInited;

        /// <summary>
        /// Open menus, the top one last.
        /// </summary>
        protected List<CMenuBase> openedMenus = new List<CMenuBase>();
        #endregion

        #region events

        public event Action OnAllMenusClosed;
        public event Action OnFirstMenuOpend;
        public event Action OnAllPopupsClosed;
        public event Action OnFirstPopupsOpen;
        #endregion

        #region properties

        /// <summary>
        /// A menu is open; set before the events above are raised.
        /// </summary>
        public bool IsActive { get; private set; }

        /// <summary>
        /// A popup is open; set before the events above are raised.
        /// </summary>
        public bool IsPopupsActive { get; private set; }
        #endregion

        #region methods

        /// <summary>
        /// Finds the menus under the manager and closes them all.
        /// </summary>
        protected void Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The menu shown when no other is open.
        /// </summary>
        public virtual int GetBaseMenuId()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// pSendScreenHit gets the name of each menu that opens.
        /// </summary>
        protected void SetGoogleAnalytics(Action<string> pSendScreenHit)
        {
            throw new NotImplementedException();
        }

        public void OpenMenu(int pId)
        {
            throw new NotImplementedException();
        }

        public void OpenMenu(int pId, bool pPlaySound, bool pDisableControlls)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens a popup over the open menus and returns it.
        /// </summary>
        public CMenuBase OpenPopup(int pId, bool playSound, bool disableControlls)
        {
            throw new NotImplementedException();
        }

        public void CloseMenu(int pId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Closes the top menu or popup.
        /// </summary>
        public void CloseCurrentMenu()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
