// Stand-in for the LeanTween tween library (package): written for this project from its callers; not its code.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens advance once per frame after LateUpdate by the frame's scaled delta time (unscaled when
/// set to ignore the time scale); easing is linear.
/// </summary>
public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        EngineHost.AfterLateUpdate += Update;
        EngineHost.Resetting += tweens.Clear;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(new LTDescr(gameObject, time, t => callOnUpdate(from + (to - from) * t)));
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return Add(new LTDescr(gameObject, time, t => callOnUpdate(new Color(
            from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
            from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t))));
    }

    /// <summary>Stops the object's tweens without calling their on-complete actions.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens)
            if (ReferenceEquals(tween.target, gameObject))
                tween.done = true;
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(tween => !tween.done && ReferenceEquals(tween.target, gameObject));
    }

    private static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    /// <summary>
    /// Tweens of destroyed objects are dropped; a tween whose action throws is logged and dropped.
    /// Tweens started during the pass begin on the next frame.
    /// </summary>
    private static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.done)
                continue;
            if (tween.target == null)
            {
                tween.done = true;
                continue;
            }
            try
            {
                tween.Advance();
            }
            catch (Exception e)
            {
                tween.done = true;
                Debug.LogException(e);
            }
        }
        tweens.RemoveAll(tween => tween.done);
    }
}

public class LTDescr
{
    internal readonly GameObject target;
    internal bool done;
    private readonly float time;
    private readonly Action<float> apply;
    private float delay;
    private float passed;
    private bool ignoreTimeScale;
    private int legsLeft;
    private bool backwards;
    private Action onComplete;

    internal LTDescr(GameObject target, float time, Action<float> apply)
    {
        this.target = target;
        this.time = time;
        this.apply = apply;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    /// <summary>Each loop goes to the end value and back; loops of 0 or less never end.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        legsLeft = loops > 0 ? loops * 2 : -1;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    internal void Advance()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
                return;
            dt = -delay;
        }

        passed += dt;
        if (passed < time)
        {
            apply(Ratio());
            return;
        }

        // The current leg is over.
        if (legsLeft > 0)
            legsLeft--;
        if (legsLeft == 0)
        {
            apply(backwards ? 0f : 1f);
            done = true;
            onComplete?.Invoke();
            return;
        }
        backwards = !backwards;
        passed = time > 0f ? Math.Min(passed - time, time) : 0f;
        apply(Ratio());
    }

    private float Ratio()
    {
        float t = time > 0f ? passed / time : 1f;
        return backwards ? 1f - t : t;
    }
}
