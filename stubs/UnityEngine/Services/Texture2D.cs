// Stand-in for Unity's Texture2D: keeps its pixels as Colors and the image bytes it was loaded from.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static Texture2D white;
        private static Texture2D black;

        [SerializeField] private TextureFormat m_Format = TextureFormat.RGBA32;
        [SerializeField] private bool m_MipChain = true;
        [SerializeField] private Color[] m_Pixels = new Color[0];
        [SerializeField] private byte[] m_ImageData;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Format = textureFormat;
            m_MipChain = mipChain;
            // Pixels are kept as full Color values whatever the format. Unity stores them in
            // textureFormat, so values get rounded there.
            SetSize(width, height);
        }

        public static Texture2D whiteTexture { get { return white ?? (white = Filled("White", Color.white)); } }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_Pixels[i];
            return result;
        }

        /// <summary>The image file bytes this texture was loaded from (LoadImage), or null.</summary>
        internal byte[] imageData { get { return m_ImageData; } set { m_ImageData = value; } }

        internal void SetSize(int newWidth, int newHeight)
        {
            width = Math.Max(0, newWidth);
            height = Math.Max(0, newHeight);
            m_Pixels = new Color[width * height];
        }

        private static Texture2D Filled(string name, Color color)
        {
            var tex = new Texture2D(4, 4);
            tex.name = name;
            for (int i = 0; i < tex.m_Pixels.Length; i++) tex.m_Pixels[i] = color;
            return tex;
        }
    }
}
