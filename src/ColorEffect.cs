/*
 * Blinks imgBar between defineColor and targetColor, switching every speed seconds in a coroutine
 * that runs only while the component is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ColorEffect : MonoBehaviour
{

    public Image imgBar;
    [Space(5)]
    public Color defineColor;
    public Color targetColor;


    public float speed = 0.2f;

    IEnumerator ienumColor;

    void OnEnable()
    {
        PlayAction();
    }

    void OnDisable()
    {
        StopAction();
    }

    public void SetColor(Color _color)
    {
        imgBar.color = _color;
    }

    public void PlayAction()
    {
        // Stops any running loop first, so a restart never runs two loops.
        StopAction();
        ienumColor = IEnumColor();
        StartCoroutine(ienumColor);
    }

    /// <summary>
    /// PlayAction does not reset this counter, so a restarted loop continues with whichever colour
    /// is next.
    /// </summary>
    int colorIndex = 0;
    IEnumerator IEnumColor()
    {
        while (true)
        {
            // Even counts show defineColor and odd counts show targetColor.
            imgBar.color = colorIndex++ % 2 == 0 ? defineColor : targetColor;
            yield return new WaitForSeconds(speed);
        }
    }

    public void StopAction()
    {
        if (ienumColor != null)
        {
            StopCoroutine(ienumColor);
            ienumColor = null;
        }
    }
}
