/*
 * Copies ColorFlash's cycling colour onto a SpriteRenderer every frame, after the base step
 * computes it.
 */
using UnityEngine;

public class ColorFlashSprite : ColorFlash
{

    public SpriteRenderer spriteRenderer;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        spriteRenderer.color = GetColor();
    }
}
