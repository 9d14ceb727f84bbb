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

        public virtual int GetMenuId()
        {
            throw new NotImplementedException();
        }

        public virtual string GetMenuString()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Closes this menu, wherever it is in the manager's stack.
        /// </summary>
        public void CloseThisMenu()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Hooks for subclasses, called by the manager after opening and after closing
        /// (pCloseInterupted when another menu closed it).
        /// </summary>
        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose(bool pCloseInterupted)
        {
        }
    }
}
