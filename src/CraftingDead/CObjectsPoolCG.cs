namespace CraftingDead
{
    /// <summary>
    /// Pool ids of the world's pooled objects (CWorld.CreateLight).
    /// </summary>
    public enum CObjectsPoolCG
    {
        Lamp,
    }
}
