/*
 * Copies ColorFlash's cycling colour onto a UI Text every frame, after the base step computes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFlashFont : ColorFlash
{
    public Text text;

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
        text.color = GetColor();
    }
}
