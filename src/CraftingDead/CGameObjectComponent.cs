namespace CraftingDead
{
    /// <summary>
    /// The 3-D model of an object block (e.g. one of the six fence models).
    /// </summary>
    public class CGameObjectComponent : CMonoBehaviour
    {
    }
}
