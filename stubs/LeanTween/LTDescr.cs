// Replacement for LeanTween: one tween, its settings and its per-frame step.
using System;
using UnityEngine;

public class LTDescr
{
    public float delay;

    internal GameObject mGameObject;
    internal bool mHasTarget;
    internal float mTime;
    internal float mPassed;
    internal bool mStarted;
    internal bool mIgnoreTimeScale;
    internal bool mOnCompleteOnStart;
    internal bool mBackwards;
    internal LeanTweenType mEase = LeanTweenType.linear;
    internal LeanTweenType mLoopType = LeanTweenType.once;
    internal Vector3 mFrom;
    internal Vector3 mTo;
    internal Action mGetFrom;
    internal Action<Vector3> mSet;
    internal Action<float> mOnUpdate;
    internal Action mOnComplete;

    internal LTDescr(GameObject gameObject, float time)
    {
        mGameObject = gameObject;
        mHasTarget = true;
        mTime = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        mEase = easeType;
        return this;
    }

    public LTDescr setEaseLinear()
    {
        return setEase(LeanTweenType.linear);
    }

    public LTDescr setEaseInQuad()
    {
        return setEase(LeanTweenType.easeInQuad);
    }

    public LTDescr setEaseInExpo()
    {
        return setEase(LeanTweenType.easeInExpo);
    }

    public LTDescr setEaseOutExpo()
    {
        return setEase(LeanTweenType.easeOutExpo);
    }

    public LTDescr setEaseInBack()
    {
        return setEase(LeanTweenType.easeInBack);
    }

    public LTDescr setEaseOutBack()
    {
        return setEase(LeanTweenType.easeOutBack);
    }

    public LTDescr setEaseInOutBack()
    {
        return setEase(LeanTweenType.easeInOutBack);
    }

    public LTDescr setEaseOutBounce()
    {
        return setEase(LeanTweenType.easeOutBounce);
    }

    public LTDescr setEaseOutElastic()
    {
        return setEase(LeanTweenType.easeOutElastic);
    }

    // Shakes towards the target and settles back on the start value.
    public LTDescr setEasePunch()
    {
        return setEase(LeanTweenType.punch);
    }

    // Any loop type but once repeats without end: pingPong goes back and forth, the others restart.
    public LTDescr setLoopType(LeanTweenType loopType)
    {
        mLoopType = loopType;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        mIgnoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        mOnUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        mOnComplete = onComplete;
        return this;
    }

    // The on-complete callback runs when the tween starts instead of when it ends.
    public LTDescr setOnCompleteOnStart(bool isOn)
    {
        mOnCompleteOnStart = isOn;
        return this;
    }

    // Advances by dt; returns true when the tween is over (finished, or its GameObject destroyed).
    internal bool Step(float dt)
    {
        if (mHasTarget && mGameObject == null)
        {
            return true;
        }
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f)
            {
                return false;
            }
            dt = -delay;
            delay = 0f;
        }
        if (!mStarted)
        {
            mStarted = true;
            mGetFrom();
            if (mOnCompleteOnStart && mOnComplete != null)
            {
                mOnComplete();
            }
        }
        mPassed += dt;
        float ratio = mTime > 0f ? Mathf.Clamp01(mPassed / mTime) : 1f;
        Apply(mBackwards ? 1f - ratio : ratio);
        if (ratio < 1f)
        {
            return false;
        }
        if (mLoopType != LeanTweenType.once)
        {
            mPassed = 0f;
            if (mLoopType == LeanTweenType.pingPong)
            {
                mBackwards = !mBackwards;
            }
            return false;
        }
        if (!mOnCompleteOnStart && mOnComplete != null)
        {
            mOnComplete();
        }
        return true;
    }

    private void Apply(float ratio)
    {
        float e = Ease(mEase, ratio);
        Vector3 v = mFrom + (mTo - mFrom) * e;
        mSet(v);
        if (mOnUpdate != null)
        {
            mOnUpdate(v.x);
        }
    }

    private static float Ease(LeanTweenType ease, float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case LeanTweenType.easeInQuad:
                return t * t;
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInExpo:
                return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case LeanTweenType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case LeanTweenType.easeInBack:
                return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack:
            {
                float u = t - 1f;
                return u * u * ((s + 1f) * u + s) + 1f;
            }
            case LeanTweenType.easeInOutBack:
            {
                float s2 = s * 1.525f;
                float u = t * 2f;
                if (u < 1f)
                {
                    return 0.5f * (u * u * ((s2 + 1f) * u - s2));
                }
                u -= 2f;
                return 0.5f * (u * u * ((s2 + 1f) * u + s2) + 2f);
            }
            case LeanTweenType.easeOutBounce:
                if (t < 1f / 2.75f)
                {
                    return 7.5625f * t * t;
                }
                if (t < 2f / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
            case LeanTweenType.punch:
                // Damped shake: 0 at both ends, peaks near 1 early on.
                return t >= 1f ? 0f : Mathf.Sin(t * 3f * Mathf.PI) * (1f - t) * 1.2f;
            // Any ease type not listed above moves linearly in this stub, while LeanTween gives
            // each of them its own curve.
            default:
                return t;
        }
    }
}
