using System;
using System.Collections;

namespace CraftingDead
{
    /// <summary>
    /// Builds the level around the player when a game starts or the player respawns.
    /// </summary>
    public class CLevelGenerator : CMonoBehaviour
    {
        public ETerrainType generatorType;

        public int totalChunksCount { get; private set; }

        /// <summary>
        /// Steps the generation; each Current is a loading text (string) or, for
        /// ESource.RespawnLoader, the progress in percent (a boxed float), never null.
        /// </summary>
        public IEnumerator GenerateLevel(int pX, int pZ, ESource pSource)
        {
            throw new NotImplementedException();
        }

        public void SetEditorHelpers()
        {
            throw new NotImplementedException();
        }

        public void ComputeBorders()
        {
            throw new NotImplementedException();
        }

        public void SetChunkVisibility(int pChunks)
        {
            throw new NotImplementedException();
        }
    }
}
