namespace CraftingDead
{
    /// <summary>
    /// A menu that asks the player to confirm.
    /// </summary>
    public class CMenuConfirmDialog : CMenuBase
    {
    }
}
