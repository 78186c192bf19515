using UnityEngine;

/// <summary>
/// Colours the SpriteRenderers of an object: Lock greys them out, UnLock gives back the colour,
/// SetHue tints them with one of the hue presets.
/// </summary>
public class SpritesPlusHighlightButton : MonoBehaviour
{
    public enum ColorStyle
    {
        Normal,
        Gray,
    }

    [Header("Renderer")]
    public SpriteRenderer[] spriteRenderers = null;

    [Header("Setting")]
    public Color colorGray = new Color(0.5f, 0.5f, 0.5f, 1f);
    public Color[] hueColors = new Color[] {
        new Color(1f, 1f, 1f, 1f),
        new Color(1f, 0.6f, 0.6f, 1f),
        new Color(0.6f, 1f, 0.6f, 1f),
        new Color(0.6f, 0.6f, 1f, 1f),
    };

    [Header("State")]
    public bool locked = false;
    public ColorStyle lockStyle = ColorStyle.Normal;
    public Color baseColor = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Shows the renderers in the style's colour until UnLock.
    /// </summary>
    public void Lock(ColorStyle _style)
    {
        locked = true;
        lockStyle = _style;
        ApplyColor();
    }

    /// <summary>
    /// Removes the style set by Lock and gives back the hue colour.
    /// </summary>
    public void UnLock(ColorStyle _style)
    {
        if (locked && lockStyle == _style)
        {
            locked = false;
            lockStyle = ColorStyle.Normal;
        }
        ApplyColor();
    }

    /// <summary>
    /// Tints with hue preset _index (clamped to the presets); a lock stays shown over it.
    /// </summary>
    public void SetHue(int _index)
    {
        if (hueColors != null && hueColors.Length > 0)
        {
            baseColor = hueColors[Mathf.Clamp(_index, 0, hueColors.Length - 1)];
        }
        ApplyColor();
    }
    //---------------------------
    void ApplyColor()
    {
        if (spriteRenderers == null || spriteRenderers.Length == 0)
        {
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        }

        Color color = baseColor;
        if (locked && lockStyle == ColorStyle.Gray)
        {
            color = colorGray;
        }

        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            if (spriteRenderers[i] != null)
            {
                spriteRenderers[i].color = color;
            }
        }
    }
}
