using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the sprite shown by the SpriteRenderer or UI Image on this object.
/// </summary>
public class SpriteChooser : MonoBehaviour
{
    [Header("Target")]
    public SpriteRenderer spriteRenderer = null;
    public Image image = null;

    public void ChangeSprite(Sprite _sprite)
    {
        if (spriteRenderer == null) spriteRenderer = GetComponent<SpriteRenderer>();
        if (image == null) image = GetComponent<Image>();

        if (spriteRenderer != null) spriteRenderer.sprite = _sprite;
        if (image != null) image.sprite = _sprite;
    }
}
