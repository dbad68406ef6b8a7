// Stand-in for NGUI (UITweener, TweenAlpha, TweenScale, EventDelegate): tweens run over frames on Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback call) { _callback = call; }

    public void Execute()
    {
        if (_callback != null) _callback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    protected float _factor;
    protected int _direction = 1;

    protected void Update()
    {
        // Advances linearly on scaled Time.deltaTime with no delay or curve, unlike NGUI, whose
        // tweens by default run on unscaled time through an animation curve.
        _factor += (duration > 0f ? Time.deltaTime / duration : 1f) * _direction;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (_factor > 1f) _factor -= (int)_factor;
        }
        else if (style == Style.PingPong)
        {
            if (_factor > 1f) { _factor = 2f - _factor; _direction = -1; }
            else if (_factor < 0f) { _factor = -_factor; _direction = 1; }
        }
        else if (_factor >= 1f || _factor <= 0f)
        {
            _factor = _factor >= 1f ? 1f : 0f;
            finished = true;
        }
        OnUpdate(_factor);
        if (finished)
        {
            enabled = false;
            foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
        }
    }

    public void PlayForward()
    {
        _direction = 1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        _factor = _direction > 0 ? 0f : 1f;
        OnUpdate(_factor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    private float _value = 1f;

    // The alpha of the widget on this object, or a value of its own when there is none.
    public float value
    {
        get
        {
            UIWidget w = Widget();
            return w != null ? w.alpha : _value;
        }
        set
        {
            _value = value;
            UIWidget w = Widget();
            if (w != null) w.alpha = value;
        }
    }

    private UIWidget Widget()
    {
        UIWidget[] widgets = GetComponents<UIWidget>();
        return widgets.Length > 0 ? widgets[0] : null;
    }

    protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        // Needs a TweenAlpha already on go: GetComponent otherwise gives null and the next line
        // throws, whereas NGUI's Begin adds the component when it is missing.
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        tween.from = tween.value;
        tween.to = alpha;
        tween.duration = duration;
        tween._factor = 0f;
        tween._direction = 1;
        tween.enabled = true;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
