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
    }
}
