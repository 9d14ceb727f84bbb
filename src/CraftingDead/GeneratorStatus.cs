namespace CraftingDead
{
    /// <summary>
    /// Generation state of one chunk. NotGenerated is the default value, so a status read past
    /// the end of a column list (CUtility.SafeGet) is NotGenerated.
    /// </summary>
    public enum GeneratorStatus
    {
        NotGenerated = 0,
        NeedsToGenerate,
        Generated,
    }
}
