// Replacement for LeanTween's GameObject extension methods.
using UnityEngine;

public static class LeanTweenExt
{
    public static LTDescr LeanScale(this GameObject gameObject, Vector3 to, float time)
    {
        return LeanTween.scale(gameObject, to, time);
    }
}
