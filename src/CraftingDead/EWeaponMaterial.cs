namespace CraftingDead
{
    /// <summary>
    /// Material of a weapon model; the value indexes CWeapon2's UV offset arrays, which need an
    /// entry for every value.
    /// </summary>
    public enum EWeaponMaterial : byte
    {
        None = 0,
        Wood,
        Iron,
    }
}
