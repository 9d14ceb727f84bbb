using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Plays the game's sounds from one object.
    /// </summary>
    public class CAudioHandle
    {
        private GameObject owner;

        public CAudioHandle(GameObject pOwner)
        {
            owner = pOwner;
        }

        public void PlaySound(EPlayerSound pSound, bool pLoop = false, bool pIgnorePause = false)
        {
            throw new NotImplementedException();
        }

        public void PlaySound(EOthersSound pSound, bool pLoop = false, bool pIgnorePause = false)
        {
            throw new NotImplementedException();
        }

        public void PlaySound(EAmbientSound pSound)
        {
            throw new NotImplementedException();
        }
    }
}
