namespace CraftingDead
{
    /// <summary>
    /// Kind of NPC; the value is its pool id (CNpcPoolId). Saves of version 5 and older hold no
    /// type, read as None, which meant Zombie.
    /// </summary>
    public enum ENpcType
    {
        None = 0,
        Zombie = 1,
        Bee = 2,
        Chicken = 3,
    }
}
