/*
 * Pulses imgBar's green channel between 0.8 and 1.0 while the component is enabled, using a
 * coroutine started on enable and stopped on disable; red, blue and alpha come from defineColor.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ColorBar2DUI : MonoBehaviour
{
    public Transform tranSelf;
    public Transform tranChild;
    public Image imgBar;
    [Space(5)]
    public Color defineColor;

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
        // Stopping first means that calling PlayAction again never leaves two loops writing the
        // colour.
        StopAction();
        ienumColor = IEnumColor();
        StartCoroutine(ienumColor);
    }

    IEnumerator IEnumColor()
    {
        float speed = 0.03f;
        float colorValue = 1f;
        while (true)
        {
            // PingPong over 0.2 yields 0 to 0.2, so green rises from 0.8 to 1.0 and falls back
            // every 0.4 seconds.
            colorValue = 0.8f + Mathf.PingPong(Time.time, 0.2f);
            imgBar.color = new Color(defineColor.r, colorValue, defineColor.b, defineColor.a);
            yield return new WaitForSeconds(speed);
        }
    }

    public void StopAction()
    {
        if (ienumColor != null)
        {
            StopCoroutine(ienumColor);
            // Clearing the handle makes a second StopAction do nothing.
            ienumColor = null;
        }
    }
}
