// Replacement for LeanTween: tweens that the stand-in's frames advance (UnityEngine.StubRuntime.BeforeUpdate).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    /// <summary>
    /// Holds every live tween, with no cap on how many there are. LeanTween itself keeps a fixed
    /// number of tween slots (400 unless LeanTween.init sets more) and logs an error when they run
    /// out.
    /// </summary>
    private static readonly List<LTDescr> sTweens = new List<LTDescr>();
    private static bool sHooked;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.position, v => t.position = v, to);
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localPosition, v => t.localPosition = v, to);
    }

    public static LTDescr moveX(RectTransform rectTrans, float to, float time)
    {
        return Add(rectTrans.gameObject, time, () => rectTrans.anchoredPosition.x, v => rectTrans.anchoredPosition = new Vector2(v, rectTrans.anchoredPosition.y), to);
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), to);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), to);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localPosition.y, v => t.localPosition = new Vector3(t.localPosition.x, v, t.localPosition.z), to);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localScale, v => t.localScale = v, to);
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), to);
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        return Add(gameObject, time, () => t.localEulerAngles.z, v => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, v), to);
    }

    // Turns the object by add degrees around axis (through its own position).
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Quaternion start = Quaternion.identity;
        return Add(gameObject, time, () =>
        {
            start = t.rotation;
            return 0f;
        }, v => t.rotation = Quaternion.AngleAxis(v, axis) * start, add);
    }

    // Fades the UI graphic (Image, Text, TMP text) on the RectTransform's GameObject.
    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic graphic = rectTrans.GetComponent<Graphic>();
        return Add(rectTrans.gameObject, time, () => graphic != null ? graphic.color.a : 1f, v =>
        {
            if (graphic != null)
            {
                Color c = graphic.color;
                graphic.color = new Color(c.r, c.g, c.b, v);
            }
        }, to);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time, () => from, v => { }, to);
        d.mHasTarget = gameObject != null;
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        LTDescr d = Add(null, time, () => from, v => { }, to);
        d.mHasTarget = false;
        return d;
    }

    private static LTDescr Add(GameObject gameObject, float time, Func<float> getFrom, Action<float> set, float to)
    {
        LTDescr d = new LTDescr(gameObject, time);
        d.mGetFrom = () =>
        {
            d.mFrom = new Vector3(getFrom(), 0f, 0f);
        };
        d.mSet = v => set(v.x);
        d.mTo = new Vector3(to, 0f, 0f);
        return Add(d);
    }

    private static LTDescr Add(GameObject gameObject, float time, Func<Vector3> getFrom, Action<Vector3> set, Vector3 to)
    {
        LTDescr d = new LTDescr(gameObject, time);
        d.mGetFrom = () =>
        {
            d.mFrom = getFrom();
        };
        d.mSet = set;
        d.mTo = to;
        return Add(d);
    }

    private static LTDescr Add(LTDescr d)
    {
        if (!sHooked)
        {
            sHooked = true;
            StubRuntime.BeforeUpdate += Update;
        }
        sTweens.Add(d);
        return d;
    }

    // One frame: tweens run in the order they were made; tweens made during it start next frame.
    private static void Update()
    {
        LTDescr[] tweens = sTweens.ToArray();
        foreach (LTDescr d in tweens)
        {
            bool done;
            try
            {
                done = d.Step(d.mIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogError("LeanTween: " + e);
                done = true;
            }
            if (done)
            {
                sTweens.Remove(d);
            }
        }
    }
}
