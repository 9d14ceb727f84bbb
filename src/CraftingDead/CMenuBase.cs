using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// A menu or popup of a CMenuManager. Subclasses declare their own Awake, OnEnable and
    /// Update; the base uses none of them.
    /// </summary>
    public class CMenuBase : MonoBehaviour
    {
        /// <summary>
        /// Raised when the menu has closed.
        /// </summary>
        public event Action OnMenuClose;

        /// <summary>
        /// The manager that opened the menu.
        /// </summary>
        public CMenuManager manager { get; set; }

        /// <summary>
        /// The id the manager knows the menu by; subclasses give theirs (0 is none).
        /// </summary>
        public virtual int GetMenuId()
        {
            return 0;
        }

        public virtual string GetMenuString()
        {
            return GetMenuId().ToString();
        }

        /// <summary>
        /// Closes this menu, wherever it is in the manager's stack.
        /// </summary>
        public void CloseThisMenu()
        {
            manager.CloseMenu(GetMenuId());
        }

        /// <summary>
        /// Called by the manager once the menu is shown.
        /// </summary>
        internal void NotifyOpened()
        {
            OnOpen();
        }

        /// <summary>
        /// Called by the manager once the menu is hidden and out of its stack.
        /// </summary>
        internal void NotifyClosed(bool pCloseInterupted)
        {
            OnClose(pCloseInterupted);
            OnMenuClose?.Invoke();
        }

        /// <summary>
        /// Hooks for subclasses, called by the manager after opening and after closing
        /// (pCloseInterupted when it closed under another menu, not from the top).
        /// </summary>
        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose(bool pCloseInterupted)
        {
        }
    }
}
