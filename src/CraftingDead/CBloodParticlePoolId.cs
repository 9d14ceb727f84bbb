/*
 * Gives a prefab its blood particle type, cast to an int, as the pool id that the pool base reads
 * through GetId.
 */
using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead {
    public class CBloodParticlePoolId : CPoolIdBase {
        [SerializeField]
        EParticleType poolId;

        public override int GetId()  => (int) poolId;
        public override CPoolControllerBase GetPoolController() => throw new NotImplementedException();
    }
}
