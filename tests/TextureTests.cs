using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

/// <summary>J27: CreateText2D's wave and gray sprites and its PNG.</summary>
public class TextureTests : EngineTest
{
    const int W = 4, H = 3;

    /// <summary>A 4x3 texture whose pixel i (row by row from the bottom) is (10i, 20i, 255-5i, 200+i) / 255.</summary>
    static Texture2D Source(TextureFormat format)
    {
        var t = new Texture2D(W, H, format, false);
        var px = new Color[W * H];
        for (int i = 0; i < px.Length; i++) px[i] = new Color32((byte)(10 * i), (byte)(20 * i), (byte)(255 - 5 * i), (byte)(200 + i));
        t.SetPixels(px);
        return t;
    }

    static CreateText2D Make(CreateText2D.TextureEffectType type, Texture2D source)
    {
        CreateText2D c = null;
        EngineTest.Build(() =>
        {
            c = new GameObject("text2d").AddComponent<CreateText2D>();
            c.textureEffect = type; c.oldTexture = source; c.range = 2;
            c.spriteRenderer = c.gameObject.AddComponent<SpriteRenderer>();
        });
        return c;
    }

    /// <summary>Row y of the sprite shown, as Color32 values, after moving left by shift (clear pixels enter on the right).</summary>
    static void RowShifted(Texture2D src, Sprite shown, int y, int shift)
    {
        Color[] s = src.GetPixels(), d = shown.texture.GetPixels();
        for (int x = 0; x < W; x++)
        {
            Color32 want = x + shift < W ? (Color32)s[y * W + x + shift] : (Color32)new Color(1, 1, 1, 0);
            Color32 got = d[y * W + x];
            Assert.Equal((want.r, want.g, want.b, want.a), (got.r, got.g, got.b, got.a));
        }
    }

    [Fact]
    public void WaveShiftsRowsByTheBouncingRangeEveryTenthOfASecond()
    {
        Texture2D src = Source(TextureFormat.RGBA32);
        CreateText2D c = Make(CreateText2D.TextureEffectType.Action, src);
        PlayerLoop.Step();                                   // Start: rangeVal 1
        Sprite s1 = c.spriteRenderer.sprite;
        Assert.Equal(new Rect(0, 0, W, H).size, s1.rect.size);
        Assert.Equal(40f, s1.pixelsPerUnit); Assert.Equal(new Vector2(2f, 1.5f), s1.pivot);
        RowShifted(src, s1, 0, 0); RowShifted(src, s1, 1, 1); RowShifted(src, s1, 2, 0);
        RunTo(0.12f);                                        // rangeVal 2
        RowShifted(src, c.spriteRenderer.sprite, 1, 1); RowShifted(src, c.spriteRenderer.sprite, 2, 2);
        RunTo(0.32f);                                        // 1 then 0: copied unchanged
        for (int y = 0; y < H; y++) RowShifted(src, c.spriteRenderer.sprite, y, 0);
        Assert.Equal(src.GetPixels(), c.newTexture.GetPixels());
        NoExceptions();
    }

    [Fact]
    public void GrayIsHalfTheChannelSumWithFullAlpha()
    {
        Texture2D src = Source(TextureFormat.RGBAFloat);
        src.SetPixel(3, 2, Color.white);
        CreateText2D c = Make(CreateText2D.TextureEffectType.Gray, src);
        PlayerLoop.Step();
        Color[] d = c.spriteRenderer.sprite.texture.GetPixels(), s = src.GetPixels();
        for (int i = 0; i < W * H - 1; i++)
        {
            float v = (s[i].r + s[i].g + s[i].b) * 0.5f;
            Assert.Equal(new Color(v, v, v, 1f), d[i]);
        }
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), d[0]);        // (0 + 0 + 255) / 255 / 2
        Assert.Equal(1.5f, d[W * H - 1].r);                          // white gives 1.5, kept in a float texture
        NoExceptions();
    }

    [Fact]
    public void SaveTextureWritesAPngOfTheSourcePixels()
    {
        Texture2D src = Source(TextureFormat.RGBA32);
        CreateText2D c = Make(CreateText2D.TextureEffectType.NULL, src);
        c.SaveTexture();
        string path = Application.dataPath + "/../SavedScreen.png";
        File.Delete(path);
        PlayerLoop.Step();                                   // encoded at the end of the frame
        Assert.Contains(path, Log);
        Color32[] png = ReadPng(File.ReadAllBytes(path), out int w, out int h);
        File.Delete(path);
        Assert.Equal((W, H), (w, h));
        Color[] s = src.GetPixels();
        for (int y = 0; y < H; y++)
            for (int x = 0; x < W; x++)
            {
                Color32 a = s[y * W + x], b = png[(H - 1 - y) * W + x];   // PNG rows run from the top
                Assert.Equal((a.r, a.g, a.b, a.a), (b.r, b.g, b.b, b.a));
            }
        NoExceptions();
    }

    /// <summary>A small PNG reader for 8-bit RGBA: checks the signature and each chunk's CRC, inflates, unfilters.</summary>
    static Color32[] ReadPng(byte[] f, out int w, out int h)
    {
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, f[..8]);
        var idat = new MemoryStream();
        w = h = 0;
        for (int p = 8; p < f.Length;)
        {
            int len = BE(f, p); string type = System.Text.Encoding.ASCII.GetString(f, p + 4, 4);
            uint crc = 0xFFFFFFFF;
            for (int i = p + 4; i < p + 8 + len; i++) { crc ^= f[i]; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
            Assert.Equal(~crc, (uint)BE(f, p + 8 + len));
            if (type == "IHDR") { w = BE(f, p + 8); h = BE(f, p + 12); Assert.Equal(8, f[p + 16]); Assert.Equal(6, f[p + 17]); }
            if (type == "IDAT") idat.Write(f, p + 8, len);
            p += 12 + len;
        }
        idat.Position = 0;
        var raw = new MemoryStream();
        using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
        byte[] r = raw.ToArray(); int stride = w * 4;
        var px = new byte[h * stride];
        for (int y = 0; y < h; y++)
        {
            int filter = r[y * (stride + 1)];
            for (int i = 0; i < stride; i++)
            {
                int a = i >= 4 ? px[y * stride + i - 4] : 0, b = y > 0 ? px[(y - 1) * stride + i] : 0, c = i >= 4 && y > 0 ? px[(y - 1) * stride + i - 4] : 0;
                int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                int pred = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                px[y * stride + i] = (byte)(r[y * (stride + 1) + 1 + i] + pred);
            }
        }
        var o = new Color32[w * h];
        for (int i = 0; i < o.Length; i++) o[i] = new Color32(px[4 * i], px[4 * i + 1], px[4 * i + 2], px[4 * i + 3]);
        return o;
    }
    static int BE(byte[] b, int p) { return b[p] << 24 | b[p + 1] << 16 | b[p + 2] << 8 | b[p + 3]; }
}
