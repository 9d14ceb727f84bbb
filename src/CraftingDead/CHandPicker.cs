using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The player's hand and camera: what is held, how a held block is turned, and the weapon
    /// actions the weapon models' animations call.
    /// </summary>
    public class CHandPicker : CMonoBehaviour
    {
        public CInfoPlayerManager InfoPlayerManager;

        public EBlockType HandedBlock { get; private set; }

        public void SetHand(CBlockDataBase pBlockData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Facing and tilt the held block will be placed with.
        /// </summary>
        public void SetDirection(EDirection pDirection, ERotation pRotationX, ERotation pRotationZ)
        {
            throw new NotImplementedException();
        }

        public void OnHandMove(int pDirection)
        {
            throw new NotImplementedException();
        }

        public void Attack()
        {
            throw new NotImplementedException();
        }

        public void EnableDamage()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shoots an arrow whose texture is moved by pUVOffset (the bow's material).
        /// </summary>
        public void Shoot(Vector2 pUVOffset)
        {
            throw new NotImplementedException();
        }

        public void ResetBow()
        {
            throw new NotImplementedException();
        }
    }
}
