/*
 * Drives the renderer material's _Cutoff value, either set directly or tweened by LeanTween from
 * 0.0001 to 1 over a given number of seconds.
 */
using UnityEngine;

public class CutOutShaderCaller : MonoBehaviour
{
    public Renderer selfRenderer;
    public float val = 0.0001f;

    public void Init()
    {
        SetVal(0.0001f);
    }

    public void SetVal(float _val)
    {
        val = _val;
        // Reading .material gives this renderer its own material instance, so other renderers that
        // share the material are not affected.
        selfRenderer.material.SetFloat("_Cutoff", _val);
    }

    [ContextMenu("Test_StartTimer")]
    public void Test_StartTimer()
    {
        StartTimer();
    }

    public void StartTimer(float _sec = 1)
    {
        SetVal(0.0001f);
        LeanTween.value(gameObject, UpdateTimeBar, 0.0001f, 1f, _sec);
    }

    /// <summary>
    /// LeanTween calls this on each tween step with the current value.
    /// </summary>
    private void UpdateTimeBar(float _value)
    {
        val = _value;
        SetVal(_value);
    }
}
