namespace CraftingDead
{
    /// <summary>
    /// Places points of interest (prebuilt structures) into generated terrain.
    /// </summary>
    public class CPoiGenerator
    {
        private CWorld world;

        public CPoiGenerator(CWorld pWorld)
        {
            world = pWorld;
        }

        /// <summary>
        /// Sets the structure pPoi (blocks relative to its origin, as the POI editor saves a
        /// chunk) at pOrigin over whatever stands there, then fills the ground under its lowest
        /// blocks with dirt down to the terrain: that fill replaces only plants and makes no
        /// chunks.
        /// </summary>
        public void Place(CSerializedChunk pPoi, CPosition3 pOrigin)
        {
            int bottom = int.MaxValue;
            for (int i = 0; i < pPoi.k.Count; i++)
            {
                world.CreateBlock(pPoi.v[i], pOrigin + pPoi.k[i], ESource.PoiGenerator);
                bottom = System.Math.Min(bottom, pPoi.k[i].y);
            }

            for (int i = 0; i < pPoi.k.Count; i++)
            {
                CPosition3 position = pOrigin + pPoi.k[i] + CPosition3.down;
                while (pPoi.k[i].y == bottom && world.CreateBlock(EBlockType.Dirt, position, SDirectionInfo.defaultDirection, ESource.PoiTerrainGenerator) != null)
                {
                    position.y--;
                }
            }
        }
    }
}
