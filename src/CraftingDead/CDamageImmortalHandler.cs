namespace CraftingDead
{
    /// <summary>
    /// Damage handler of a target that cannot be hurt: arrows bounce off it.
    /// </summary>
    public class CDamageImmortalHandler : CDamageHandlerBase
    {
    }
}
