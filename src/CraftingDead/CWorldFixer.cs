using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Rebuilds what old saves lack: chunk generator statuses (before version 11) and bed
    /// positions (before version 9).
    /// </summary>
    public class CWorldFixer
    {
        private CWorld world;

        public CWorldFixer(CWorld pWorld)
        {
            world = pWorld;
        }

        /// <summary>
        /// Statuses of the column save.map2D[pIndex], bottom chunk first.
        /// </summary>
        public List<GeneratorStatus> FixGeneratorStatus(CSerializedWorld pSave, int pIndex)
        {
            throw new NotImplementedException();
        }

        public List<CPosition3> FixBeds()
        {
            throw new NotImplementedException();
        }
    }
}
