namespace CraftingDead
{
    /// <summary>
    /// Tilt of a block about one axis; the value is the angle in degrees, read as such by
    /// SDirectionInfo.GetQuaternion.
    /// </summary>
    public enum ERotation
    {
        R0 = 0,
        R90 = 90,
        R180 = 180,
        R270 = 270,
    }
}
