using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps the sprite shown by its UI Image.
/// </summary>
public class SpriteChooser : MonoBehaviour
{
    [Header("Target")]
    public Image image = null;

    public void ChangeSprite(Sprite _sprite)
    {
        image.sprite = _sprite;
    }
}
