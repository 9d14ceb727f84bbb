namespace CraftingDead
{
    /// <summary>
    /// Quick building in the editors.
    /// </summary>
    public class CFastBuild : CMonoBehaviour
    {
    }
}
