using System.Collections;
using UnityEngine;

/// <summary>
/// Pulses an object's scale up and down (for example a start button that can be pressed) until
/// StopAction, which puts the scale back.
/// </summary>
public class Scale3DUI : MonoBehaviour
{
    [Header("Target")]
    public Transform tranTarget = null;

    [Header("Setting")]
    public float pulseScale = 0.1f;
    public float pulseTime = 0.5f;

    [Header("State")]
    public bool playing = false;
    public Vector3 baseScale = Vector3.one;

    IEnumerator ienumPulse = null;

    void OnDisable()
    {
        // The engine stops coroutines with the object, so the pulse ends with the scale put back.
        if (playing)
        {
            StopAction();
        }
    }

    /// <summary>
    /// Starts the pulse; a pulse already running goes on.
    /// </summary>
    public void PlayAction()
    {
        if (playing) return;
        if (isActiveAndEnabled == false) return;

        playing = true;
        baseScale = tranTarget.localScale;
        ienumPulse = IEnumPulse();
        StartCoroutine(ienumPulse);
    }

    /// <summary>
    /// Stops the pulse and puts the scale back to what it was when the pulse started.
    /// </summary>
    public void StopAction()
    {
        if (playing == false) return;

        playing = false;
        if (ienumPulse != null)
        {
            StopCoroutine(ienumPulse);
            ienumPulse = null;
        }
        tranTarget.localScale = baseScale;
    }
    //---------------------------
    IEnumerator IEnumPulse()
    {
        float time = 0f;
        while (true)
        {
            // Grows to 1 + pulseScale and back within 2 × pulseTime.
            float factor = 1f + pulseScale * Mathf.PingPong(time / pulseTime, 1f);
            tranTarget.localScale = baseScale * factor;
            yield return null;
            time += Time.deltaTime;
        }
    }
}
