/*
 * Builds sprites for spriteRenderer from oldTexture's pixels, with the mode chosen by
 * textureEffect at Start. Action redraws every 0.1 seconds with each row slid sideways by a
 * bouncing amount, and Gray builds one grayscale copy. Each result goes into newTexture, which
 * SaveTexture writes out as a PNG. GetPixels requires oldTexture to be readable.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class CreateText2D : MonoBehaviour
{
    public enum TextureEffectType
    {
        NULL,
        Action,
        Gray
    }

    public TextureEffectType textureEffect;

    public SpriteRenderer spriteRenderer;
    public Texture2D oldTexture;
    public Texture2D newTexture;

    int rangeVal;
    public int range = 10;
    int addVal = 1;

    void Start()
    {
        switch (textureEffect)
        {
            case TextureEffectType.Action:
                StartCoroutine(IEnumUpdate());
                break;
            case TextureEffectType.Gray:
                CreateGrayText(0.5f);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Bounces rangeVal between 0 and range before each redraw; with range 10 it runs 1, 2 … 10, 9
    /// … 0, 1, which sets the largest row shift.
    /// </summary>
    IEnumerator IEnumUpdate()
    {
        while (true)
        {
            if (rangeVal + addVal > range || rangeVal + addVal < 0)
            {
                addVal *= -1;
            }
            rangeVal += addVal;

            CreateText();
            yield return new WaitForSeconds(0.1f);
        }
    }

    [ContextMenu("CreateText")]
    public void CreateText()
    {
        // Frees the previous step's sprite and texture before making new ones.
        if (newTexture != null && spriteRenderer.sprite != null && spriteRenderer.sprite.texture == newTexture)
        {
            Destroy(spriteRenderer.sprite);
            Destroy(newTexture);
        }
        newTexture = new Texture2D(oldTexture.width, oldTexture.height, oldTexture.format, false);

        Color[] pixs = oldTexture.GetPixels(0, 0, oldTexture.width, oldTexture.height);

        // startIndex and endIndex bound the current row in the flat array, which GetPixels fills
        // left to right, starting from the bottom row.
        int curRow = 0;
        int startIndex = 0;
        int endIndex = startIndex + (oldTexture.width - 1);
        int i = 0;

        int move = 0;
        int val = 1;
        // When the amplitude is zero, the pixels are left unchanged and the result is a plain
        // copy.
        if (rangeVal != 0)
        {
            for (int idx = 0; idx < pixs.Length; idx++)
            {
                int row = idx / oldTexture.width;
                if (row != curRow)
                {
                    //next 
                    curRow = row;
                    startIndex = endIndex + 1;
                    endIndex = startIndex + (oldTexture.width - 1);
                    i = 0;
                    // move bounces between 0 and rangeVal from row to row; with rangeVal 2, rows 0
                    // to 5 shift by 0, 1, 2, 1, 0, 1.
                    if (move + val > rangeVal || move + val < 0)
                    {
                        val *= -1;
                    }
                    move += val;
                }

                // Each pixel takes the pixel move columns to its right, which slides the row left,
                // and sources past the row's end become transparent. Copying in place works
                // because, with a positive rangeVal, the source index is never behind the write
                // index, so it still holds the original pixel.
                int targetIndex = startIndex + i + move;
                if (targetIndex > endIndex || targetIndex >= pixs.Length || targetIndex < startIndex || targetIndex < 0)
                {
                    pixs[idx] = new Color(1, 1, 1, 0);
                }
                else
                {
                    pixs[idx] = pixs[targetIndex];
                }
                i++;
            }
        }
        newTexture.SetPixels(pixs);
        newTexture.Apply();
        // The pivot is centred, and 40 pixels make one world unit.
        Sprite sprite = Sprite.Create(newTexture, new Rect(0f, 0f, newTexture.width, newTexture.height), new Vector2(0.5f, 0.5f), 40);
        spriteRenderer.sprite = sprite;
    }

    [ContextMenu("CreateGrayText")]
    public void CreateGrayText(float _gray)
    {
        newTexture = new Texture2D(oldTexture.width, oldTexture.height, oldTexture.format, false);

        Color[] pixs = oldTexture.GetPixels(0, 0, oldTexture.width, oldTexture.height);

        for (int idx = 0; idx < pixs.Length; idx++)
        {
            // Sums the three channels and scales them, so at 0.5 white becomes 1.5 and mid grey
            // becomes 0.75. The new Color has alpha 1, so transparent pixels become opaque.
            float colorVal = (pixs[idx].r + pixs[idx].g + pixs[idx].b) * _gray;
            pixs[idx] = new Color(colorVal, colorVal, colorVal);
        }

        newTexture.SetPixels(pixs);
        newTexture.Apply();

        Sprite sprite = Sprite.Create(newTexture, new Rect(0f, 0f, newTexture.width, newTexture.height), new Vector2(0.5f, 0.5f), 40);
        spriteRenderer.sprite = sprite;
    }

    [ContextMenu("SaveTexture")]
    public void SaveTexture()
    {
        StartCoroutine(IEnumSaveTexture());
    }

    IEnumerator IEnumSaveTexture()
    {
        yield return new WaitForEndOfFrame();

        // Saves the effect's texture; without one, a plain copy of the original.
        if (newTexture == null)
        {
            newTexture = new Texture2D(oldTexture.width, oldTexture.height, oldTexture.format, false);
            Color[] colors = oldTexture.GetPixels(0, 0, oldTexture.width, oldTexture.height);

            newTexture.SetPixels(colors);
            newTexture.Apply();
        }

        byte[] bytes = newTexture.EncodeToPNG();
        // The file is written one folder above the data path, and WriteAllBytes replaces any
        // earlier save.
        var path = Application.dataPath + "/../SavedScreen.png";
        File.WriteAllBytes(path, bytes);

        Debug.Log(path);
    }
}
