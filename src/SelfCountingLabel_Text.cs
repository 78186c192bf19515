using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AssemblyCSharp;

/// <summary>
/// A label that counts up from 0 to a value over countTime seconds, on its UI Text.
/// A count asked for while the object is inactive starts when it becomes active.
/// </summary>
public class SelfCountingLabel_Text : MonoBehaviour
{
    [Header("Label")]
    public Text text = null;

    [Header("Setting")]
    public float countTime = 0.5f;
    public string format = "x{0}";

    [Header("State")]
    public double targetValue = 0;
    public bool counting = false;

    IEnumerator ienumCount = null;

    void OnEnable()
    {
        if (counting && ienumCount == null)
        {
            StartCount();
        }
    }

    void OnDisable()
    {
        ienumCount = null;
    }

    /// <summary>
    /// Shows 0 and counts up to _value. The two flags are passed without a stated meaning; they
    /// change nothing.
    /// </summary>
    public void AssignValueFromZero(double _value, bool _flag1, bool _flag2)
    {
        if (ienumCount != null)
        {
            StopCoroutine(ienumCount);
            ienumCount = null;
        }

        targetValue = _value;
        counting = true;
        SetValue(0);

        if (isActiveAndEnabled)
        {
            StartCount();
        }
    }
    //---------------------------
    void StartCount()
    {
        ienumCount = IEnumCount();
        StartCoroutine(ienumCount);
    }

    IEnumerator IEnumCount()
    {
        float time = 0f;
        while (time < countTime)
        {
            SetValue(System.Math.Floor(targetValue * (time / countTime)));
            yield return null;
            time += Time.deltaTime;
        }

        SetValue(targetValue);
        counting = false;
        ienumCount = null;
    }

    void SetValue(double _value)
    {
        text.text = string.Format(format, FormatUtils.FormatPickCoin(_value));
    }
}
