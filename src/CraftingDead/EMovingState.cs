namespace CraftingDead
{
    /// <summary>
    /// What an NPC is doing with its legs (or wings).
    /// </summary>
    public enum EMovingState
    {
        Standing,
        Walking,
    }
}
