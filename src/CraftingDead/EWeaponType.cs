namespace CraftingDead
{
    /// <summary>
    /// Kind of weapon an item is (CConfigWeapons.IsWeaponType) or a hit was dealt with.
    /// </summary>
    public enum EWeaponType
    {
        Sword,
        Bow,
        Arrow,
    }
}
