namespace CraftingDead
{
    /// <summary>
    /// The 3-D model of an object block (e.g. one of the six fence models).
    /// </summary>
    public class CGameObjectComponent : CMonoBehaviour
    {
        /// <summary>
        /// On a copy under a chunk: the model it was made from, so the chunk sees when the block
        /// changes its model (a fence gaining a side).
        /// </summary>
        [System.NonSerialized] public CGameObjectComponent prefab;
    }
}
