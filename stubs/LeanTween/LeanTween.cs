// Stand-in for LeanTween (the tween library): tweens advanced by the player loop with Time.deltaTime, the used eases computed for real.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only these six eases exist in this stub; the real LeanTweenType has many more, such as the
/// elastic and bounce ones.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInCubic, easeOutCubic, easeInOutCubic }

/// <summary>One tween; the set* calls configure it and return it for chaining.</summary>
public class LTDescr
{
    internal enum Kind { Value, Move, MovePath, MoveLocal, MoveLocalX, MoveLocalY, Scale, RotateZ, Alpha, Call }

    internal Kind kind;
    internal GameObject target;
    internal bool hasTarget, hasFrom, started, paused, orientToPath;
    internal float time, delay, elapsed;
    internal Vector3 fromV, toV;
    internal float fromF, toF;
    internal Vector3[] path;
    internal Action<float> onValue;
    internal Action onComplete;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal List<KeyValuePair<Component, float>> alphaStart;

    public int id { get; internal set; }

    public LTDescr setEase(LeanTweenType e) { ease = e; return this; }
    public LTDescr setOnComplete(Action a) { onComplete = a; return this; }
    public LTDescr setDelay(float d) { delay = d; return this; }
    /// <summary>The start value, used instead of the object's value when the tween starts.</summary>
    public LTDescr setFrom(Vector3 f) { fromV = f; fromF = f.x; hasFrom = true; return this; }
    public LTDescr setFrom(float f) { fromF = f; fromV = new Vector3(f, f, f); hasFrom = true; return this; }
    /// <summary>Turns the object about z to face along the path as it moves.</summary>
    public LTDescr setOrientToPath(bool b) { orientToPath = b; return this; }

    internal static float Ease(LeanTweenType e, float t)
    {
        switch (e)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return t * (2f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
            case LeanTweenType.easeInOutCubic: { if (t < 0.5f) return 4f * t * t * t; float u = -2f * t + 2f; return 1f - u * u * u / 2f; }
            default: return t;
        }
    }

    /// <summary>Reads the start value from the object (unless setFrom gave one).</summary>
    internal void Start()
    {
        started = true;
        Transform tr = hasTarget ? target.transform : null;
        if (kind == Kind.Alpha)
        {
            alphaStart = new List<KeyValuePair<Component, float>>();
            foreach (Component c in target.GetComponentsInChildren<Component>(true))
            {
                float a;
                if (c is SpriteRenderer sr) a = sr.color.a;
                else if (c is Graphic g) a = g.color.a;
                else if (c is Renderer r) a = r.material.color.a;
                else continue;
                alphaStart.Add(new KeyValuePair<Component, float>(c, hasFrom ? fromF : a));
            }
            return;
        }
        if (hasFrom) return;
        switch (kind)
        {
            case Kind.Move: case Kind.MovePath: fromV = tr.position; break;
            case Kind.MoveLocal: fromV = tr.localPosition; break;
            case Kind.MoveLocalX: fromF = tr.localPosition.x; break;
            case Kind.MoveLocalY: fromF = tr.localPosition.y; break;
            case Kind.Scale: fromV = tr.localScale; break;
            case Kind.RotateZ: fromF = tr.localEulerAngles.z; break;
        }
    }

    internal void Apply(float t)
    {
        float e = Ease(ease, t);
        float f = fromF + (toF - fromF) * e;
        Vector3 v = fromV + (toV - fromV) * e;
        Transform tr = hasTarget ? target.transform : null;
        switch (kind)
        {
            case Kind.Value: onValue?.Invoke(f); break;
            case Kind.Move: tr.position = v; break;
            case Kind.MovePath:
                Vector3 p = PathPoint(e);
                if (orientToPath)
                {
                    Vector3 d = PathPoint(Mathf.Min(1f, e + 0.01f)) - PathPoint(Mathf.Max(0f, e - 0.01f));
                    if (d.x != 0f || d.y != 0f) tr.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
                }
                tr.position = p;
                break;
            case Kind.MoveLocal: tr.localPosition = v; break;
            case Kind.MoveLocalX: { Vector3 lp = tr.localPosition; lp.x = f; tr.localPosition = lp; break; }
            case Kind.MoveLocalY: { Vector3 lp = tr.localPosition; lp.y = f; tr.localPosition = lp; break; }
            case Kind.Scale: tr.localScale = v; break;
            case Kind.RotateZ: { Vector3 ea = tr.localEulerAngles; ea.z = f; tr.localEulerAngles = ea; break; }
            case Kind.Alpha:
                foreach (var pair in alphaStart)
                {
                    if (pair.Key == null) continue;
                    float a = pair.Value + (toF - pair.Value) * e;
                    if (pair.Key is SpriteRenderer sr) { Color c = sr.color; c.a = a; sr.color = c; }
                    else if (pair.Key is Graphic g) { Color c = g.color; c.a = a; g.color = c; }
                    else if (pair.Key is Renderer r) { Color c = r.material.color; c.a = a; r.material.color = c; }
                }
                break;
        }
    }

    /// <summary>A path of 4n points is n cubic Bezier curves (start, two control points, end; the end of one is
    /// the start of the next), each given an equal share of the time. Any other length is walked as straight
    /// lines through the points. The object starts on the path's first point.</summary>
    Vector3 PathPoint(float t)
    {
        if (path.Length == 1) return path[0];
        bool bezier = path.Length % 4 == 0;
        int segments = bezier ? path.Length / 4 : path.Length - 1;
        float s = Mathf.Clamp(t, 0f, 1f) * segments;
        int i = Mathf.Min((int)s, segments - 1);
        float u = s - i;
        if (!bezier) return path[i] + (path[i + 1] - path[i]) * u;
        Vector3 a = path[4 * i], b = path[4 * i + 1], c = path[4 * i + 2], d = path[4 * i + 3];
        float w = 1f - u;
        return a * (w * w * w) + b * (3f * w * w * u) + c * (3f * w * u * u) + d * (u * u * u);
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    /// <summary>
    /// Tweens here advance from the stub's player loop, whose reset callback also clears every
    /// tween and restarts ids. The real library runs them from the Update of a hidden GameObject it
    /// creates.
    /// </summary>
    static LeanTween() { PlayerLoop.AddSystem(Update, () => { tweens.Clear(); lastId = 0; }); }

    /// <summary>Active tweens (paused ones included).</summary>
    public static int tweensRunning { get { return tweens.Count; } }

    static LTDescr Add(LTDescr d)
    {
        // Ids here count up 1, 2, 3 until the reset; the real library packs a slot index and a
        // reuse counter into each id.
        d.id = ++lastId;
        d.hasTarget = !ReferenceEquals(d.target, null);
        tweens.Add(d);
        return d;
    }
    static LTDescr Make(LTDescr.Kind kind, GameObject go, float time) { return new LTDescr { kind = kind, target = go, time = time }; }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = Make(LTDescr.Kind.Value, gameObject, time);
        d.onValue = callOnUpdate; d.fromF = from; d.toF = to; d.hasFrom = true;
        return Add(d);
    }
    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { LTDescr d = Make(LTDescr.Kind.Move, gameObject, time); d.toV = to; return Add(d); }
    public static LTDescr move(GameObject gameObject, Vector3[] path, float time) { LTDescr d = Make(LTDescr.Kind.MovePath, gameObject, time); d.path = (Vector3[])path.Clone(); return Add(d); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { LTDescr d = Make(LTDescr.Kind.MoveLocal, gameObject, time); d.toV = to; return Add(d); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { LTDescr d = Make(LTDescr.Kind.MoveLocalX, gameObject, time); d.toF = to; return Add(d); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { LTDescr d = Make(LTDescr.Kind.MoveLocalY, gameObject, time); d.toF = to; return Add(d); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { LTDescr d = Make(LTDescr.Kind.Scale, gameObject, time); d.toV = to; return Add(d); }
    /// <summary>Turns the local z angle to the given degrees.</summary>
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { LTDescr d = Make(LTDescr.Kind.RotateZ, gameObject, time); d.toF = to; return Add(d); }
    /// <summary>Fades the sprite renderers, UI graphics and other renderers' material colours on the object and its children.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time) { LTDescr d = Make(LTDescr.Kind.Alpha, gameObject, time); d.toF = to; return Add(d); }
    public static LTDescr delayedCall(float delayTime, Action callback) { return delayedCall(null, delayTime, callback); }
    /// <summary>Calls back after the delay, unless the object is destroyed first.</summary>
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr d = Make(LTDescr.Kind.Call, gameObject, delayTime);
        d.onComplete = callback;
        return Add(d);
    }

    public static void pause(GameObject gameObject) { foreach (LTDescr d in tweens) if (d.hasTarget && ReferenceEquals(d.target, gameObject)) d.paused = true; }
    /// <summary>Stops the object's tweens without their completion callbacks.</summary>
    public static void cancel(GameObject gameObject) { tweens.RemoveAll(d => d.hasTarget && ReferenceEquals(d.target, gameObject)); }
    public static void cancel(int uniqueId) { tweens.RemoveAll(d => d.id == uniqueId); }
    public static bool isTweening(int uniqueId) { return tweens.Exists(d => d.id == uniqueId); }

    static void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d) || d.paused) continue;
            if (d.hasTarget && d.target == null) { tweens.Remove(d); continue; }
            d.elapsed += dt;
            if (d.elapsed + 1e-5f < d.delay) continue;
            try
            {
                if (!d.started) d.Start();
                float t = d.time <= 0f ? 1f : (d.elapsed - d.delay) / d.time;
                if (t > 0.9999f) t = 1f; else if (t < 0f) t = 0f;
                if (d.kind != LTDescr.Kind.Call) d.Apply(t);
                if (t >= 1f && tweens.Remove(d)) d.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                // As in Unity, a failing callback is logged and the other tweens go on.
                tweens.Remove(d);
                PlayerLoop.Exceptions.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }
}
