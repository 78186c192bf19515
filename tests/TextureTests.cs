/*
 * Checks the sprites CreateText2D derives from a source texture, using a 4 by 3 source whose
 * pixels all differ, so every moved or grayed pixel can be traced. Make builds the component
 * inside Build with range 2 and a SpriteRenderer. Each test then steps the player loop once so
 * Start runs, and reads the shown sprite's texture. The wave test follows rows shifting over time,
 * the gray test checks channel arithmetic, and the save test reads back the written PNG.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>CreateText2D's wave and gray sprites and its PNG.</summary>
public class TextureTests : EngineTest
{
    const int W = 4, H = 3;

    /// <summary>A 4x3 texture whose pixel i (row by row from the bottom) is (10i, 20i, 255-5i, 200+i) / 255.</summary>
    static Texture2D Source(TextureFormat format)
    {
        var t = new Texture2D(W, H, format, false);
        var px = new Color[W * H];
        // Red and green grow, blue falls and alpha rises with the index; at index 11 they are 110,
        // 220, 200 and 211, all within a byte.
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
        Color[] s = src.GetPixels(0, 0, W, H), d = shown.texture.GetPixels(0, 0, W, H);
        for (int x = 0; x < W; x++)
        {
            // Comparing as Color32 tuples checks whole byte values and avoids float rounding
            // between formats.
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
        Sprite s1 = c.spriteRenderer.sprite; Texture2D t1 = c.newTexture;
        Assert.Equal(new Vector2(W, H), new Vector2(s1.rect.width, s1.rect.height));
        // The sprite uses 40 pixels per unit and pivots on the texture centre in pixels.
        Assert.Equal(40f, s1.pixelsPerUnit); Assert.Equal(new Vector2(2f, 1.5f), s1.pivot);
        // With rangeVal 1 only row 1 moves, by one pixel.
        RowShifted(src, s1, 0, 0); RowShifted(src, s1, 1, 1); RowShifted(src, s1, 2, 0);
        RunTo(0.12f);                                        // rangeVal 2
        RowShifted(src, c.spriteRenderer.sprite, 1, 1); RowShifted(src, c.spriteRenderer.sprite, 2, 2);
        // Destroyed Unity objects compare equal to null, so the first sprite and texture were
        // destroyed when their replacements came.
        Assert.True(s1 == null && t1 == null);               // each step frees the last sprite and texture
        RunTo(0.32f);                                        // 1 then 0: copied unchanged
        for (int y = 0; y < H; y++) RowShifted(src, c.spriteRenderer.sprite, y, 0);
        Assert.Equal(src.GetPixels(0, 0, W, H), c.newTexture.GetPixels(0, 0, W, H));
        NoExceptions();
    }

    [Fact]
    public void GrayIsHalfTheChannelSumWithFullAlpha()
    {
        // A float format keeps values above 1, which the white pixel check relies on.
        Texture2D src = Source(TextureFormat.RGBAFloat);
        Color[] px = src.GetPixels(0, 0, W, H);
        px[W * H - 1] = Color.white;
        src.SetPixels(px);
        CreateText2D c = Make(CreateText2D.TextureEffectType.Gray, src);
        PlayerLoop.Step();
        Color[] d = c.spriteRenderer.sprite.texture.GetPixels(0, 0, W, H), s = src.GetPixels(0, 0, W, H);
        for (int i = 0; i < W * H - 1; i++)
        {
            // Gray is half the sum of red, green and blue, not their average, and alpha is forced
            // to 1.
            float v = (s[i].r + s[i].g + s[i].b) * 0.5f;
            Assert.Equal(new Color(v, v, v, 1f), d[i]);
        }
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), d[0]);        // (0 + 0 + 255) / 255 / 2
        Assert.Equal(1.5f, d[W * H - 1].r);                          // white gives 1.5, kept in a float texture
        NoExceptions();
    }

    [Fact]
    public void SaveTextureWritesAPngOfTheSourceSize()
    {
        CreateText2D c = Make(CreateText2D.TextureEffectType.NULL, Source(TextureFormat.RGBA32));
        c.SaveTexture();
        string path = Application.dataPath + "/../SavedScreen.png";
        // Deleting after the call but before the frame ends means the file read below can only
        // come from this save.
        File.Delete(path);
        PlayerLoop.Step();                                   // encoded at the end of the frame
        Assert.Contains(path, Log);
        byte[] png = File.ReadAllBytes(path);
        File.Delete(path);
        // The first eight bytes must be the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
        // IHDR follows the signature, its chunk length and its type, so width and height are
        // big-endian words at offsets 16 and 20.
        Assert.Equal((W, H), (BE(png, 16), BE(png, 20)));    // IHDR width and height
        NoExceptions();
    }

    /// <summary>
    /// Joins four bytes, most significant first, into an int.
    /// </summary>
    static int BE(byte[] b, int p) { return b[p] << 24 | b[p + 1] << 16 | b[p + 2] << 8 | b[p + 3]; }
}
