namespace CraftingDead
{
    /// <summary>
    /// Pool ids of the world's pooled objects (CWorld.CreateLight).
    /// </summary>
    public enum CObjectsPoolCG
    {
        /// <summary>
        /// The lamp's light; the id is the lamp block's, as CObjectsPoolId.GetId gives it.
        /// </summary>
        Lamp = (int)EBlockType.Lamp,
    }
}
