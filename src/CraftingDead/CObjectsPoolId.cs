/*
 * Gives a prefab its block type as the pool id; the cast goes through byte, so only the low 8 bits
 * are used.
 */
using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {
    public class CObjectsPoolId : CPoolIdBase {
        [SerializeField]
        EBlockType poolId;

        public override int GetId()  => (byte) poolId;
        public override CPoolControllerBase GetPoolController() => throw new NotImplementedException();
    }
}
