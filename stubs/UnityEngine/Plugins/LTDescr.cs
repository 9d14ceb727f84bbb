// Stand-in for the LeanTween plug-in's LTDescr: one tween, set up through its fluent set... methods.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal enum Kind { Scale, Move, MoveLocal, Rotate, Alpha, Color, CanvasColor, TextColor, TextAlpha, Value, DelayedCall }

    /// <summary>Called when the tween ends (older LeanTween lets the caller assign it directly).</summary>
    public Action onComplete;
    public Action<object> onCompleteObject;
    public object onCompleteParam;

    private readonly int tweenId;
    private readonly Kind kind;
    private readonly GameObject target;
    private readonly bool hasTarget;
    private float time;
    private float delay;
    private float passed;
    private bool started;
    private bool forward = true;
    private bool hasFrom;
    private LeanTweenType ease = LeanTweenType.linear;
    private LeanTweenType loopType = LeanTweenType.once;
    /// <summary>
    /// Nothing in this class sets loopType, loopCount, hasFrom, ignoreTimeScale, onUpdate or
    /// onStart. Tweens here therefore run once, from the values the object has when they begin, on
    /// scaled time, and without update or start callbacks. LeanTween sets these through
    /// setLoopPingPong, setFrom, setIgnoreTimeScale, setOnUpdate and setOnStart.
    /// </summary>
    private int loopCount;
    private bool ignoreTimeScale;
    private Action<float> onUpdate;
    private Action onStart;

    private Vector3 fromVector, toVector;
    private float fromValue, toValue;
    private Color toColor;
    private readonly List<Graphic> graphics = new List<Graphic>();
    private readonly List<Material> materials = new List<Material>();
    private readonly List<Color> startColors = new List<Color>();

    internal LTDescr(int id, Kind kind, GameObject target, float time)
    {
        tweenId = id;
        this.kind = kind;
        this.target = target;
        hasTarget = !ReferenceEquals(target, null);
        this.time = Mathf.Max(0f, time);
    }
    internal bool alive { get; private set; } = true;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>Stops this tween without completing it.</summary>
    public void cancel() { alive = false; }

    internal LTDescr To(Vector3 to) { toVector = to; return this; }
    internal LTDescr To(float to) { toValue = to; return this; }
    internal LTDescr To(Color to) { toColor = to; return this; }

    /// <summary>Advances the tween by a frame; false once it is over (finished, cancelled or its object destroyed).</summary>
    internal bool Step()
    {
        if (!alive) return false;
        if (hasTarget && target == null) return alive = false;
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return true;
        }
        if (!started)
        {
            started = true;
            Begin();
            if (onStart != null) onStart();
            if (!alive) return false;
        }
        passed += dt;
        if (passed < time)
        {
            float r = passed / time;
            Apply(Ease(forward ? r : 1f - r), false);
            return alive;
        }
        if (loopType == LeanTweenType.once || loopCount == 1)
        {
            alive = false;
            Apply(forward && ease != LeanTweenType.punch ? 1f : 0f, true);
            CallComplete();
            return false;
        }
        if (loopCount > 1) loopCount--;
        passed = time > 0f ? Mathf.Min(passed - time, time) : 0f;
        if (loopType == LeanTweenType.pingPong) forward = !forward;
        float left = time > 0f ? passed / time : 0f;
        Apply(Ease(forward ? left : 1f - left), false);
        return alive;
    }

    /// <summary>Stops the tween where it is; with callComplete, calls onComplete as well.</summary>
    internal void Cancel(bool callComplete)
    {
        if (!alive) return;
        alive = false;
        if (callComplete) CallComplete();
    }

    private void CallComplete()
    {
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(onCompleteParam);
    }

    /// <summary>Takes the start values when the tween starts (after its delay).</summary>
    private void Begin()
    {
        Transform trans = hasTarget ? target.transform : null;
        switch (kind)
        {
            case Kind.Scale: if (!hasFrom) fromVector = trans.localScale; break;
            case Kind.Move: if (!hasFrom) fromVector = trans.position; break;
            case Kind.MoveLocal: if (!hasFrom) fromVector = trans.localPosition; break;
            case Kind.Rotate: if (!hasFrom) fromVector = trans.eulerAngles; break;
            case Kind.Alpha:
                graphics.AddRange(target.GetComponentsInChildren<Graphic>(true));
                foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
                    if (r.sharedMaterial != null) materials.Add(r.material);
                break;
            case Kind.Color:
                graphics.AddRange(target.GetComponentsInChildren<Graphic>(true));
                foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
                    if (r.sharedMaterial != null) materials.Add(r.material);
                break;
            case Kind.CanvasColor:
                Graphic graphic = target.GetComponent<Graphic>();
                if (graphic != null) graphics.Add(graphic);
                break;
            case Kind.TextColor:
            case Kind.TextAlpha:
                Text text = target.GetComponent<Text>();
                if (text != null) graphics.Add(text);
                break;
        }
        foreach (Graphic g in graphics) startColors.Add(g.color);
        foreach (Material m in materials) startColors.Add(m.color);
    }

    private void Apply(float e, bool exact)
    {
        switch (kind)
        {
            case Kind.Scale: target.transform.localScale = Lerp(fromVector, toVector, e, exact); break;
            case Kind.Move: target.transform.position = Lerp(fromVector, toVector, e, exact); break;
            case Kind.MoveLocal: target.transform.localPosition = Lerp(fromVector, toVector, e, exact); break;
            case Kind.Rotate: target.transform.eulerAngles = Lerp(fromVector, toVector, e, exact); break;
            case Kind.Alpha:
            case Kind.TextAlpha:
                for (int i = 0; i < startColors.Count; i++)
                {
                    Color c = ColorAt(i);
                    c.a = exact && e == 1f ? toValue : startColors[i].a + (toValue - startColors[i].a) * e;
                    SetColorAt(i, c);
                }
                break;
            case Kind.Color:
            case Kind.CanvasColor:
            case Kind.TextColor:
                for (int i = 0; i < startColors.Count; i++)
                    SetColorAt(i, exact && e == 1f ? toColor : Lerp(startColors[i], toColor, e));
                break;
        }
        if (onUpdate == null) return;
        if (kind == Kind.Value) onUpdate(exact && e == 1f ? toValue : fromValue + (toValue - fromValue) * e);
        else onUpdate(e);
    }

    private Color ColorAt(int i) { return i < graphics.Count ? graphics[i].color : materials[i - graphics.Count].color; }

    private void SetColorAt(int i, Color c)
    {
        if (i < graphics.Count)
        {
            if (graphics[i] != null) graphics[i].color = c;
        }
        else
        {
            Material m = materials[i - graphics.Count];
            if (m != null) m.color = c;
        }
    }

    private Vector3 Lerp(Vector3 a, Vector3 b, float e, bool exact)
    {
        if (exact) return e == 1f ? b : a;
        return new Vector3(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.z + (b.z - a.z) * e);
    }

    private static Color Lerp(Color a, Color b, float e)
    {
        return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
    }

    private float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1f - (1f - t) * (1f - t));
            case LeanTweenType.easeInOutCirc:
                return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - 4f * (1f - t) * (1f - t)) + 1f) / 2f;
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: return 1f + (s + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + s * (t - 1f) * (t - 1f);
            case LeanTweenType.easeOutBounce: return BounceOut(t);
            case LeanTweenType.punch: return Punch(t);
            // Any ease type not listed above runs linear here, whereas LeanTween gives the rest of
            // its ease types their own curves (easeInOutSine or easeOutElastic, for example).
            default: return t;
        }
    }

    private static float BounceOut(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }

    /// <summary>Out to the target and back, swinging less and less: 0 at both ends.</summary>
    private static float Punch(float t)
    {
        if (t <= 0f || t >= 1f) return 0f;
        return Mathf.Sin(4.5f * Mathf.PI * t) * Mathf.Exp(-8.8f * (t - 1f / 9f));
    }
}
