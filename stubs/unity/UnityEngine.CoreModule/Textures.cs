// Stand-in for Unity's textures, sprites, materials, render textures and image encoding: pixels
// kept in memory, PNG written and read with plain deflate.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum SpriteMeshType { FullRect, Tight }
    public enum SpritePackingRotation { None = 0, Any = 15 }
    public enum SpritePackingMode { Tight, Rectangle }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        internal Color[] Pixels = new Color[0];

        internal Color[] Read(int x, int y, int w, int h)
        {
            if (x < 0 || y < 0 || x + w > width || y + h > height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] block = new Color[w * h];
            for (int row = 0; row < h; row++)
                Array.Copy(Pixels, (y + row) * width + x, block, row * w, w);
            return block;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            Pixels = new Color[width * height];
        }
        public TextureFormat format { get; }
        public bool isReadable => true;

        /// <summary>
        /// Out-of-range coordinates index the array directly, so they throw or read a neighbouring
        /// row; Unity clamps or repeats them by wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixels[y * width + x];
        public void SetPixel(int x, int y, Color c) => Pixels[y * width + x] = c;
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => Read(x, y, blockWidth, blockHeight);
        public Color32[] GetPixels32() => Pixels.Select(c => (Color32)c).ToArray();
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(colors, row * blockWidth, Pixels, (y + row) * width + x, blockWidth);
        }
        public void SetPixels32(Color32[] colors) => SetPixels(colors.Select(c => (Color)c).ToArray());
        /// <summary>
        /// Does nothing here, since pixels are read straight from memory; Unity uploads the pixels
        /// to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// makeNoLongerReadable is ignored and isReadable stays true; in Unity the CPU copy is
        /// freed and later pixel reads fail.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Reinitialize(int width, int height)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
            return true;
        }
        public bool Resize(int width, int height) => Reinitialize(width, height);

        /// <summary>Reads from the active render texture into this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture from = RenderTexture.active;
            // With no active render texture this returns with the pixels unchanged, whereas Unity
            // then reads from the screen.
            if (from == null) return;
            SetPixels(destX, destY, (int)source.width, (int)source.height, from.Read((int)source.x, (int)source.y, (int)source.width, (int)source.height));
        }

        public byte[] EncodeToPNG() => ImageConversion.EncodeToPNG(this);
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
        }
        public static RenderTexture GetTemporary(int width, int height, int depth = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default) =>
            new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture texture) => DestroyImmediate(texture);
        public bool Create() => true;
        public void Release() { }
    }

    public static class Graphics
    {
        // Scales the source into the destination by nearest pixel.
        public static void Blit(Texture source, RenderTexture dest)
        {
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    dest.Pixels[y * dest.width + x] = source.Pixels.Length == 0 ? Color.clear
                        : source.Pixels[(y * source.height / dest.height) * source.width + x * source.width / dest.width];
        }
        public static void CopyTexture(Texture src, int srcElement, int srcMip, int srcX, int srcY, int srcWidth, int srcHeight, Texture dst, int dstElement, int dstMip, int dstX, int dstY)
        {
            Color[] block = src.Read(srcX, srcY, srcWidth, srcHeight);
            for (int row = 0; row < srcHeight; row++)
                Array.Copy(block, row * srcWidth, dst.Pixels, (dstY + row) * dst.width + dstX, srcWidth);
        }
        public static void CopyTexture(Texture src, Texture dst) => Array.Copy(src.Pixels, dst.Pixels, Math.Min(src.Pixels.Length, dst.Pixels.Length));
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null here; Unity gives null for a shader name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; foreach (var kv in source._values) _values[kv.Key] = kv.Value; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        readonly HashSet<string> _keywords = new HashSet<string>();
        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);
        public bool HasProperty(string name) => _values.ContainsKey(name) || name == "_MainTex" || name == "_Color";
        public Texture GetTexture(string name) => name == "_MainTex" ? mainTexture : _values.TryGetValue(name, out object v) ? v as Texture : null;
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; else _values[name] = value; }
        public float GetFloat(string name) => _values.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetFloat(string name, float value) => _values[name] = value;
        public Color GetColor(string name) => name == "_Color" ? color : _values.TryGetValue(name, out object v) && v is Color c ? c : Color.clear;
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; else _values[name] = value; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Rect textureRect { get; internal set; }
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100;
        public Vector4 border { get; internal set; }
        public bool packed { get; internal set; }
        public SpritePackingRotation packingRotation { get; internal set; }
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) =>
            Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) =>
            new Sprite { texture = texture, rect = rect, textureRect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border };

        /// <summary>A sprite packed in an atlas: its texture is bound only when the atlas is loaded.</summary>
        public static Sprite Packed(string name, Rect rect) => new Sprite { name = name, rect = rect, textureRect = rect, packed = true };
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(Texture2D tex)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = tex.height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < tex.width; x++)
                {
                    Color32 c = tex.GetPixel(x, y);
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            Put(header, 0, (uint)tex.width); Put(header, 4, (uint)tex.height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", Zlib(raw.ToArray()));
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads an 8-bit RGB or RGBA PNG, not interlaced; anything else gives false.</summary>
        public static bool LoadImage(Texture2D tex, byte[] data)
        {
            try
            {
                if (data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
                int pos = 8, w = 0, h = 0, channels = 0;
                MemoryStream idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int len = (int)Get(data, pos);
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    if (type == "IHDR")
                    {
                        w = (int)Get(data, pos + 8); h = (int)Get(data, pos + 12);
                        if (data[pos + 16] != 8 || data[pos + 20] != 0) return false;
                        channels = data[pos + 17] == 6 ? 4 : data[pos + 17] == 2 ? 3 : 0;
                        if (channels == 0) return false;
                    }
                    else if (type == "IDAT") idat.Write(data, pos + 8, len);
                    pos += 12 + len;
                }
                byte[] z = idat.ToArray();
                byte[] raw;
                using (DeflateStream inflate = new DeflateStream(new MemoryStream(z, 2, z.Length - 2), CompressionMode.Decompress))
                using (MemoryStream o = new MemoryStream()) { inflate.CopyTo(o); raw = o.ToArray(); }
                int stride = w * channels;
                byte[] prev = new byte[stride], line = new byte[stride];
                tex.Reinitialize(w, h);
                for (int y = 0; y < h; y++)
                {
                    int filter = raw[y * (stride + 1)];
                    Array.Copy(raw, y * (stride + 1) + 1, line, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                        int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                        int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                        line[i] = (byte)(line[i] + add);
                    }
                    for (int x = 0; x < w; x++)
                        tex.SetPixel(x, h - 1 - y, new Color32(line[x * channels], line[x * channels + 1], line[x * channels + 2], channels == 4 ? line[x * channels + 3] : (byte)255));
                    Array.Copy(line, prev, stride);
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        static byte[] Zlib(byte[] raw)
        {
            MemoryStream o = new MemoryStream();
            o.WriteByte(0x78); o.WriteByte(0x01);
            using (DeflateStream d = new DeflateStream(o, CompressionLevel.Fastest, true)) d.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
            byte[] sum = new byte[4];
            Put(sum, 0, b << 16 | a);
            o.Write(sum, 0, 4);
            return o.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            byte[] head = new byte[8];
            Put(head, 0, (uint)body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = 0xffffffff;
            foreach (byte x in head.Skip(4).Concat(body))
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            Put(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }

        static void Put(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static uint Get(byte[] b, int at) => (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]);
    }
}

namespace UnityEngine.U2D
{
    /// <summary>
    /// Stand-in atlas: its page texture and the packed sprites it binds. The packed sprites in the
    /// scene stay without a texture; GetSprite gives a copy bound to the page.
    /// </summary>
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> _sprites = new List<Sprite>();
        public Texture2D Page { get; }
        public SpriteAtlas(string name, Texture2D page, params Sprite[] sprites)
        {
            this.name = name;
            Page = page;
            _sprites.AddRange(sprites);
        }
        public int spriteCount => _sprites.Count;
        public bool CanBindTo(Sprite sprite) => _sprites.Contains(sprite);
        public Sprite GetSprite(string name) => _sprites.Where(s => s.name == name)
            .Select(s => new Sprite { name = s.name + "(Clone)", texture = Page, rect = s.rect, textureRect = s.textureRect, pivot = s.pivot, packed = true })
            .FirstOrDefault();
        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, _sprites.Count);
            _sprites.CopyTo(0, sprites, 0, n);
            return n;
        }
    }
}
