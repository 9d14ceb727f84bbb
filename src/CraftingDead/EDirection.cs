namespace CraftingDead
{
    /// <summary>
    /// Face or facing of a block. Front looks along +z, Right along +x, Up along +y; the facings
    /// turn about y by 90 degrees per step in the order Front, Right, Back, Left
    /// (SDirectionInfo.GetQuaternion).
    /// </summary>
    public enum EDirection
    {
        Front,
        Right,
        Back,
        Left,
        Up,
        Down,
    }
}
