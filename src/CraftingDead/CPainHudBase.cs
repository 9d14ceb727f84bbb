using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Shows where a hit came from, relative to the camera the subclass supplies.
    /// </summary>
    public abstract class CPainHudBase : CMonoBehaviour
    {
        protected virtual void Awake()
        {
            throw new NotImplementedException();
        }

        protected abstract Transform GetCameraTransform();

        /// <summary>
        /// Shows a hit of pDamage from pAttacker (null when unknown).
        /// </summary>
        public void HudDamageApply(Transform pAttacker, int pDamage)
        {
            throw new NotImplementedException();
        }

        public void HudDamageStop()
        {
            throw new NotImplementedException();
        }
    }
}
