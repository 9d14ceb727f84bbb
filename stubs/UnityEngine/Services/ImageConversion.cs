// Stand-in for Unity's ImageConversion: LoadImage keeps the image bytes (reading a PNG's size), EncodeToPNG gives them back or encodes the pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public static class ImageConversion
    {
        private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] crcTable;

        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }

        /// <summary>
        /// markNonReadable is ignored, so the texture stays readable; in Unity, true makes it
        /// non-readable after loading.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null) throw new NullReferenceException();
            if (data == null) throw new ArgumentNullException(nameof(data));
            // Any non-empty bytes return true, even when they are no image, while Unity returns
            // false for data it cannot decode; no pixels are decoded, and only a PNG header's
            // width and height resize the texture.
            if (data.Length == 0) return false;
            tex.imageData = (byte[])data.Clone();
            if (IsPng(data) && data.Length >= 24)
                tex.SetSize(ReadInt(data, 16), ReadInt(data, 20));
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            if (tex == null) throw new NullReferenceException();
            // Bytes last given to LoadImage come back as they were, rather than being encoded from
            // the texture's pixels as Unity does.
            if (tex.imageData != null) return (byte[])tex.imageData.Clone();
            return Encode(tex.width, tex.height, tex.GetPixels32());
        }

        private static bool IsPng(byte[] data)
        {
            if (data.Length < PngSignature.Length) return false;
            for (int i = 0; i < PngSignature.Length; i++)
                if (data[i] != PngSignature[i]) return false;
            return true;
        }

        private static int ReadInt(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }

        /// <summary>An 8-bit RGBA PNG; Unity's rows go bottom-up, PNG's top-down.</summary>
        private static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            var png = new MemoryStream();
            png.Write(PngSignature, 0, PngSignature.Length);
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] data, int at, int value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[8 + data.Length + 4];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, 4 + data.Length));
            png.Write(chunk, 0, chunk.Length);
        }

        private static uint Crc32(byte[] data, int offset, int count)
        {
            if (crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
