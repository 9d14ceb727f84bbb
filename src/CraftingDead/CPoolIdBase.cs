namespace CraftingDead
{
    /// <summary>
    /// Identity of a pooled prefab: the pool keys its copies by GetId().
    /// </summary>
    public abstract class CPoolIdBase : CMonoBehaviour
    {
        public abstract int GetId();
        public abstract CPoolControllerBase GetPoolController();
    }
}
