// Stand-in for the Unity engine (Texture, Texture2D, RenderTexture, Material, Shader): pixel buffers, no GPU; PNGs are real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// Textures here are plain pixel buffers with no GPU: a Texture2D keeps a Color array, made
    /// blank on first use, and only EncodeToPNG turns it into real bytes, an 8-bit RGBA PNG.
    /// RenderTexture, Material and Shader only keep the values set on them, and Shader.PropertyToID
    /// numbers new names from 1 in the order they are first asked for.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        protected int _width = 1;
        protected int _height = 1;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            _width = width;
            _height = height;
        }
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D() { }

        /// <summary>
        /// textureFormat and mipChain are ignored: every Texture2D keeps Color values and no mip
        /// levels, where Unity allocates in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _height = height;
        }

        // Row-major from the bottom row, as Unity; blank (transparent black) until set.
        private Color[] Pixels
        {
            get { return _pixels ?? (_pixels = new Color[_width * _height]); }
        }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            Color[] pixels = Pixels;
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    pixels[(y + j) * _width + x + i] = colors[j * blockWidth + i];
        }

        // Nothing is rendered, so the read leaves the pixels as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Does nothing, as there is no GPU copy to update, unlike Unity, which uploads the pixels
        /// here.
        /// </summary>
        public void Apply() { }

        // Takes the size from a PNG header; the pixels stay blank.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                _width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                _height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                _pixels = null;
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            Color[] pixels = Pixels;
            byte[] raw = new byte[(_width * 4 + 1) * _height];
            int n = 0;
            for (int y = _height - 1; y >= 0; y--)
            {
                raw[n++] = 0;
                for (int x = 0; x < _width; x++)
                {
                    Color c = pixels[y * _width + x];
                    raw[n++] = ToByte(c.r);
                    raw[n++] = ToByte(c.g);
                    raw[n++] = ToByte(c.b);
                    raw[n++] = ToByte(c.a);
                }
            }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Fastest, true))
                z.Write(raw, 0, raw.Length);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            PutInt(ihdr, 0, _width);
            PutInt(ihdr, 4, _height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float v) { return (byte)(Math.Max(0f, Math.Min(1f, v)) * 255f + 0.5f); }

        private static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            PutInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            PutInt(chunk, data.Length + 8, (int)~crc);
            s.Write(chunk, 0, chunk.Length);
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();

        /// <summary>
        /// The stored values are never read back, so setting a material property changes nothing
        /// that is drawn.
        /// </summary>
        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
        public void SetColor(int nameID, Color value) { _colors[nameID] = value; }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            int id;
            if (!_ids.TryGetValue(name, out id)) _ids[name] = id = _ids.Count + 1;
            return id;
        }
    }
}
