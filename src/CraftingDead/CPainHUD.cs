/*
 * Gives the base pain HUD the player camera's transform set in the inspector, and runs the base
 * Awake before its own assertion checks.
 */
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    public class CPainHUD : CPainHudBase
    {
        #region structure
        [Tooltip("Reference na kameru hrace"), SerializeField]
        private Transform cameraTransform;
        #endregion
        #region methods
        private void Awake()
        {
            base.Awake();
            CAssert.AutoCheck(this);
        }

        protected override Transform GetCameraTransform()
        {
            return this.cameraTransform;
        }
        #endregion
    }
}
