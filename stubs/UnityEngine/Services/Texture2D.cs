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
            SetSize(width, height);
        }

        public TextureFormat format { get { return m_Format; } }
        public int mipmapCount { get { return m_MipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1; } }

        public static Texture2D whiteTexture { get { return white ?? (white = Filled("White", Color.white)); } }
        public static Texture2D blackTexture { get { return black ?? (black = Filled("Black", new Color(0f, 0f, 0f, 0f))); } }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return new Color(0f, 0f, 0f, 0f);
            return m_Pixels[Wrap(y, height) * width + Wrap(x, width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length != m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array.");
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array.");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32()
        {
            var result = new Color32[m_Pixels.Length];
            for (int i = 0; i < result.Length; i++) result[i] = m_Pixels[i];
            return result;
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length != m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data available in the source array.");
            for (int i = 0; i < colors.Length; i++) m_Pixels[i] = colors[i];
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>The image file bytes this texture was loaded from (LoadImage), or null.</summary>
        internal byte[] imageData { get { return m_ImageData; } set { m_ImageData = value; } }

        internal void SetSize(int newWidth, int newHeight)
        {
            width = Math.Max(0, newWidth);
            height = Math.Max(0, newHeight);
            m_Pixels = new Color[width * height];
        }

        private int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Repeat) return ((v % size) + size) % size;
            return v < 0 ? 0 : (v >= size ? size - 1 : v);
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
