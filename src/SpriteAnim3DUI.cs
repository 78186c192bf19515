using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its sprite frames once on its SpriteRenderer, frameTime seconds each; the renderer shows
/// nothing after the last frame.
/// </summary>
public class SpriteAnim3DUI : MonoBehaviour
{
    [Header("Renderer")]
    public SpriteRenderer spriteRenderer = null;

    [Header("Frames")]
    public Sprite[] sprites = null;
    public float frameTime = 0.05f;

    [Header("State")]
    public bool playing = false;
    public int frameIndex = -1;

    IEnumerator ienumPlay = null;

    public void PlayOneTime()
    {
        if (ienumPlay != null)
        {
            StopCoroutine(ienumPlay);
        }
        ienumPlay = IEnumPlay();
        StartCoroutine(ienumPlay);
    }
    //---------------------------
    IEnumerator IEnumPlay()
    {
        playing = true;
        for (frameIndex = 0; frameIndex < sprites.Length; frameIndex++)
        {
            spriteRenderer.sprite = sprites[frameIndex];
            yield return new WaitForSeconds(frameTime);
        }
        spriteRenderer.sprite = null;
        frameIndex = -1;
        playing = false;
        ienumPlay = null;
    }
}
