namespace SolvoTix
{
    /// <summary>
    /// Ktera pole CAssert.AutoCheck kontroluje: verejna, privatni se [SerializeField], nebo oboji.
    /// </summary>
    public enum EPublicFieldsSettings
    {
        All,
        PublicOnly,
        SerializedPrivateOnly
    }
}
