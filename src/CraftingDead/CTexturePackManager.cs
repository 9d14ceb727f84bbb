namespace CraftingDead
{
    /// <summary>
    /// The texture packs the blocks can be drawn with.
    /// </summary>
    public class CTexturePackManager
    {
        public enum ETexturePack
        {
            Default,
        }
    }
}
