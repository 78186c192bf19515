/*
 * Copies ColorFlash's cycling colour onto a UI Image every frame, after the base step computes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFlashImage : ColorFlash
{
    public Image image;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        image.color = GetColor();
    }
}
