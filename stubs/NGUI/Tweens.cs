// Stands in for NGUI's tweens: each frame the factor moves over duration and the subclass applies its value.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float _factor;
    float _direction = 1f;
    float _waiting;
    bool _started;

    void Update()
    {
        float dt = Time.deltaTime;
        // The delay is read at the first frame, so it may be set after a reset.
        if (!_started) { _started = true; _waiting = delay; }
        if (_waiting > 0f)
        {
            _waiting -= dt;
            if (_waiting > 0f) return;
            dt = -_waiting;
        }
        _factor += (duration > 0f ? dt / duration : 1f) * _direction;
        if (style == Style.Loop) _factor -= System.MathF.Floor(_factor);
        else if (style == Style.PingPong && (_factor > 1f || _factor < 0f))
        {
            _factor = _factor > 1f ? 2f - _factor : -_factor;
            _direction = -_direction;
        }
        bool finished = style == Style.Once && _factor >= 1f;
        if (finished) _factor = 1f;
        Apply(animationCurve.Evaluate(_factor));
        if (!finished) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    // t is the curve's value, which may leave 0..1.
    protected abstract void Apply(float t);

    public void ResetToBeginning()
    {
        Restart();
        Apply(animationCurve.Evaluate(0f));
    }

    /// <summary>
    /// This only re-enables the tween; NGUI's PlayForward also sets the direction forward and
    /// samples at once.
    /// </summary>
    public void PlayForward() => enabled = true;

    void Restart()
    {
        _started = false;
        _factor = 0f;
        _direction = 1f;
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        // Style and curve are left as they were, whereas NGUI's Begin resets them to Once and the
        // default curve.
        tween.duration = duration;
        tween.Restart();
        tween.enabled = true;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }

    protected override void Apply(float t) => value = from * (1f - t) + to * t;

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.value;
        tween.to = pos;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }

    protected override void Apply(float t) => value = from * (1f - t) + to * t;

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var tween = Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;
        return tween;
    }
}

public class TweenRotation : UITweener
{
    // Euler angles, interpolated as they are.
    public Vector3 from, to;

    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }

    protected override void Apply(float t) => value = Quaternion.Euler(from * (1f - t) + to * t);

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        var tween = Begin<TweenRotation>(go, duration);
        tween.from = tween.value.eulerAngles;
        tween.to = rot.eulerAngles;
        return tween;
    }
}

// Fades the widget or the panel on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public float value
    {
        get
        {
            var widget = GetComponent<UIWidget>();
            if (widget != null) return widget.alpha;
            var panel = GetComponent<UIPanel>();
            return panel != null ? panel.alpha : 1f;
        }
        set
        {
            var widget = GetComponent<UIWidget>();
            if (widget != null) widget.alpha = value;
            var panel = GetComponent<UIPanel>();
            if (panel != null) panel.alpha = value;
        }
    }

    protected override void Apply(float t) => value = from * (1f - t) + to * t;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    public Color value
    {
        get { var widget = GetComponent<UIWidget>(); return widget != null ? widget.color : Color.white; }
        set { var widget = GetComponent<UIWidget>(); if (widget != null) widget.color = value; }
    }

    protected override void Apply(float t) => value = from * (1f - t) + to * t;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var tween = Begin<TweenColor>(go, duration);
        tween.from = tween.value;
        tween.to = color;
        return tween;
    }
}
