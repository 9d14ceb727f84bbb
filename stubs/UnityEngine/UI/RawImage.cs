// Stand-in for Unity's UI.RawImage: shows a texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public override Texture mainTexture { get { return m_Texture != null ? m_Texture : base.mainTexture; } }

    }
}
