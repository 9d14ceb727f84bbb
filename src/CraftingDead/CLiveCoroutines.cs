namespace CraftingDead
{
    /// <summary>
    /// Runs the coroutines that stop when the player dies: its object is turned off then, which
    /// stops them.
    /// </summary>
    public class CLiveCoroutines : CMonoBehaviour
    {
    }
}
