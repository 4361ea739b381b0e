// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation): they run over the real clock, set their end value and call onFinished.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted = false;
    private float mStartTime = 0f;
    private float mLastTime = 0f;
    private float mFactor = 0f;
    private bool mForward = true;

    void Update()
    {
        // The clock is always RealTime here, unlike NGUI, which reads Time instead when
        // ignoreTimeScale is off.
        float time = RealTime.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
            mLastTime = mStartTime;
        }
        if (time < mStartTime) return;

        float step = duration > 0f ? (time - mLastTime) / duration : 1f;
        mLastTime = time;
        mFactor += mForward ? step : -step;
        // A tween always stops at its end, as NGUI's Once style does; this stub has no Loop or
        // PingPong.
        bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
        if (finished) mFactor = mForward ? 1f : 0f;
        Sample(mFactor, finished);

        if (finished)
        {
            // Disabled first, so a callback may play it again.
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        // The factor reaches OnUpdate only clamped, so every tween moves linearly, unlike NGUI,
        // which shapes it by the tween's animationCurve and method.
        OnUpdate(factor < 0f ? 0f : (factor > 1f ? 1f : factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward)
    {
        mForward = forward;
        mStarted = false;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del);
    }

    // A tween of the same kind on target, with this one's settings and its own copy of the callbacks.
    public T CopyComponent<T>(GameObject target) where T : UITweener
    {
        T copy = target.GetComponent<T>();
        if (copy == null) copy = target.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            field.SetValue(copy, field.GetValue(this));
        }
        copy.onFinished = new List<EventDelegate>(onFinished);
        return copy;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localEulerAngles = from * (1f - factor) + to * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = from * (1f - factor) + to * factor;
    }
}
