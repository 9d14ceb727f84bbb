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
    }
}
