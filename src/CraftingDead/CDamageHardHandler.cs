namespace CraftingDead
{
    /// <summary>
    /// Damage handler of a hard target: arrows bounce off it.
    /// </summary>
    public class CDamageHardHandler : CDamageHandlerBase
    {
    }
}
