using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Rebuilds what old saves lack from their saved chunks: chunk generator statuses (before
    /// version 11) and bed positions (before version 9).
    /// </summary>
    public class CWorldFixer
    {
        private CWorld world;

        public CWorldFixer(CWorld pWorld)
        {
            world = pWorld;
        }

        /// <summary>
        /// Statuses of the column save.map2D[pIndex], bottom chunk first: a saved chunk is
        /// Generated when its p flag says so, else it still needs generating.
        /// </summary>
        public List<GeneratorStatus> FixGeneratorStatus(CSerializedWorld pSave, int pIndex)
        {
            var statuses = new List<GeneratorStatus>();
            foreach (KeyValuePair<CPosition3, CSerializedChunk> pair in world.GetSavedChunks(pSave.map2D[pIndex]))
            {
                CUtility.SafeSet(statuses, pair.Key.y / 10, pair.Value.p ? GeneratorStatus.Generated : GeneratorStatus.NeedsToGenerate);
            }

            return statuses;
        }

        /// <summary>
        /// The beds of all saved chunks (their parent blocks), in world positions.
        /// </summary>
        public List<CPosition3> FixBeds()
        {
            var beds = new List<CPosition3>();
            foreach (KeyValuePair<CPosition3, CSerializedChunk> pair in world.GetSavedChunks())
            {
                for (int i = 0; i < pair.Value.k.Count; i++)
                {
                    if (pair.Value.v[i].t == EBlockType.Bed)
                    {
                        beds.Add(pair.Key + pair.Value.k[i]);
                    }
                }
            }

            return beds;
        }
    }
}
