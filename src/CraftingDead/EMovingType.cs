namespace CraftingDead
{
    /// <summary>
    /// How an NPC moves: on the ground or in the air (no gravity).
    /// </summary>
    public enum EMovingType
    {
        Walking,
        Flying,
    }
}
