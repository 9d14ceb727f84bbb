namespace SolvoTix
{
    /// <summary>
    /// Ktere odkazy CAssert.AutoCheck kontroluje: jednotlive objekty, pole a seznamy objektu, nebo oboji.
    /// </summary>
    public enum EObjectsToCheck
    {
        All,
        SingleReferences,
        Collections
    }
}
