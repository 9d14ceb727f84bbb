namespace CraftingDead
{
    /// <summary>
    /// Pooled particle effects; the value is the pool id, and CBloodParticleManager asks for 1
    /// and 2 by number.
    /// </summary>
    public enum EParticleType
    {
        None = 0,
        Blood = 1,
        BloodSmall = 2,
    }
}
