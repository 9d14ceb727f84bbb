using System;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Pool of prefab copies keyed by their CPoolIdBase.GetId(); it never asks an id for its
    /// controller (the ids' GetPoolController throws).
    /// </summary>
    public class CPoolControllerBase : CMonoBehaviour
    {
        public void Init()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A copy of the prefab with id pId, taken from the pool or made; pActivate turns its
        /// object on.
        /// </summary>
        public T Get<T>(int pId, bool pActivate = true) where T : CPoolIdBase
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a copy back into the pool (every caller passes false for pImmediate).
        /// </summary>
        public void Return(GameObject pObject, bool pImmediate)
        {
            throw new NotImplementedException();
        }
    }
}
