namespace CraftingDead
{
    /// <summary>
    /// What a ray hit can be damaged (CUtility.GetDamagedObjectInfo); damageable is null when
    /// nothing damageable was hit.
    /// </summary>
    public struct DamagedObjectInfo
    {
        public IDamageable damageable;
        public CDamageHandlerBase damageHandler;
    }
}
