// Stand-in for Unity's Texture: the base of textures, with a size and sampling settings.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int m_Width;
        [SerializeField] private int m_Height;
        [SerializeField] private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;
        [SerializeField] private FilterMode m_FilterMode = FilterMode.Bilinear;
        [SerializeField] private int m_AnisoLevel = 1;

        protected Texture() { }

        public int width { get { return m_Width; } protected set { m_Width = value; } }
        public int height { get { return m_Height; } protected set { m_Height = value; } }
        public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
    }
}
