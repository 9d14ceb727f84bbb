namespace CraftingDead
{
    /// <summary>
    /// Plants trees into generated terrain.
    /// </summary>
    public class CTreeGenerator
    {
        private CWorld world;

        public CTreeGenerator(CWorld pWorld)
        {
            world = pWorld;
        }

        /// <summary>
        /// A trunk of four wood from pX, pY, pZ up and a crown of leaves around its top. Parts
        /// reaching into chunks not made yet make them (CWorld.CreateBlock), and occupied cells
        /// keep their blocks.
        /// </summary>
        public void GenerateTree(int pX, int pY, int pZ, ESource pSource)
        {
            SDirectionInfo direction = SDirectionInfo.defaultDirection;
            for (int y = 0; y < 4; y++)
            {
                world.CreateBlock(EBlockType.Wood, pX, pY + y, pZ, direction, pSource);
            }

            // Two rings of radius 2 without their corners, then a cap of 3 x 3.
            for (int y = 2; y < 5; y++)
            {
                int radius = y < 4 ? 2 : 1;
                for (int x = -radius; x <= radius; x++)
                {
                    for (int z = -radius; z <= radius; z++)
                    {
                        if (x * x + z * z < 8)
                        {
                            world.CreateBlock(EBlockType.Leaves, pX + x, pY + y, pZ + z, direction, pSource);
                        }
                    }
                }
            }
        }
    }
}
