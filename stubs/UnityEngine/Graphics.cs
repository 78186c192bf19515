// Stand-in for UnityEngine's textures, sprites, materials, renderers, cameras and canvas groups: headless, state only; Texture2D keeps real pixels and writes a real PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, RGBAHalf = 17, RGBAFloat = 20 }

    public class Texture : Object
    {
        internal int w, h;
        public int width { get { return w; } }
        public int height { get { return h; } }
    }

    /// <summary>Pixels are kept row by row from the bottom row up, as Unity orders them.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        TextureFormat fmt;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            w = width; h = height; fmt = format;
            pixels = new Color[width * height];
        }
        public TextureFormat format { get { return fmt; } }

        /// <summary>8-bit formats keep each channel as a byte (clamped and rounded); float formats keep it as given.</summary>
        Color Store(Color c)
        {
            if (fmt == TextureFormat.RGBAFloat || fmt == TextureFormat.RGBAHalf) return c;
            c = (Color32)c;
            if (fmt == TextureFormat.RGB24) c.a = 1f;
            return c;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h) throw new ArgumentException("Texture rectangle is out of bounds");
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * w + x, r, j * blockWidth, blockWidth);
            return r;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < colors.Length; i++) pixels[i] = Store(colors[i]);
        }
        public void Apply() { }

        /// <summary>An 8-bit RGBA PNG, top row first.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6; // 8 bits, RGBA
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>pivot is given relative to rect (0..1) and kept in pixels, as Unity reports it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }

    /// <summary>Keeps the values set on it by property name.</summary>
    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            colors = new Dictionary<string, Color>(source.colors);
        }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float v) ? v : 0f; }
        public void SetTexture(string property, Texture value) { textures[property] = value; }
        public Texture GetTexture(string property) { return textures.TryGetValue(property, out Texture t) ? t : null; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
    }

    public class Renderer : Component
    {
        Material shared;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (shared == null) shared = new Material();
                if (shared.owner != this) shared = new Material(shared) { owner = this };
                return shared;
            }
            set { shared = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>The game's cameras are orthographic: screen points map linearly onto the view box.</summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        public Camera() { all.Add(this); }

        /// <summary>The live camera tagged MainCamera, else the first live camera.</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c.destroyed);
                Camera first = null;
                foreach (Camera c in all)
                {
                    if (c.gameObject == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((v.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                               (v.y / orthographicSize + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class CanvasRenderer : Component { }
}
