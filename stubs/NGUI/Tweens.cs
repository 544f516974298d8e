// A stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, TweenRotation, TweenColor)
// and EventDelegate, written from the game's calls.
// A tween keeps a factor in 0..1 and a direction. While enabled on an active object, each Update moves the factor
// by Time.deltaTime / duration (after delay) toward 1 (Forward) or 0 (Reverse) and applies the value (through
// animationCurve if set). At the end it disables itself, then calls its onFinished callbacks.
// A fresh tween stands at 0 playing Forward: one the scene leaves enabled plays forward from 0 on its own, as in Unity.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class EventDelegate
{
    public delegate void Callback();
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public AnimationCurve animationCurve;   // null: linear

    float factor;
    bool forward = true;
    bool started;
    float waited;
    List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback>();

    // Direction of the last play.
    public Direction direction { get { return forward ? Direction.Forward : Direction.Reverse; } }

    public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); Sample(); } }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    // From where it stands, toward 1 (forward) or 0.
    public void Play(bool forward)
    {
        this.forward = forward;
        if (!enabled) { enabled = true; started = false; }
        Sample();
    }

    // Back to the start of the current direction: 0 when playing forward, 1 in reverse.
    public void ResetToBeginning()
    {
        started = false;
        factor = forward ? 0f : 1f;
        Sample();
    }

    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished = new List<EventDelegate.Callback> { callback };
    }

    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!started) { started = true; waited = 0f; }
        if (waited < delay)
        {
            waited += dt;
            if (waited < delay) return;
            dt = waited - delay;
        }
        float step = duration > 0f ? dt / duration : 1f;
        factor += forward ? step : -step;
        bool done = forward ? factor >= 1f : factor <= 0f;
        factor = Mathf.Clamp01(factor);
        Sample();
        if (!done) return;
        enabled = false;
        foreach (EventDelegate.Callback callback in onFinished.ToArray())
            if (callback != null) callback();
    }

    void Sample() { OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor); }

    protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public void SetStartToCurrentValue() { from = transform.localPosition; }

    protected override void OnUpdate(float v) { transform.localPosition = from + (to - from) * v; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float v) { transform.localScale = from + (to - from) * v; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;   // Euler angles
    public Vector3 to;

    protected override void OnUpdate(float v)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, v), Mathf.Lerp(from.y, to.y, v), Mathf.Lerp(from.z, to.z, v)));
    }
}

// Fades the UIRect on its object (else the first one below it); with none, it keeps the value itself.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float ownValue = 1f;

    UIRect Target
    {
        get
        {
            UIRect r = GetComponent<UIRect>();
            return r != null ? r : GetComponentInChildren<UIRect>();
        }
    }

    public float value
    {
        get { UIRect r = Target; return r != null ? r.alpha : ownValue; }
        set { UIRect r = Target; if (r != null) r.alpha = value; else ownValue = value; }
    }

    protected override void OnUpdate(float v) { value = Mathf.Lerp(from, to, v); }
}

// Tints the UIWidget on its object.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float v)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w == null) return;
        w.color = new Color(Mathf.Lerp(from.r, to.r, v), Mathf.Lerp(from.g, to.g, v), Mathf.Lerp(from.b, to.b, v), Mathf.Lerp(from.a, to.a, v));
    }
}
