// Replacement for LeanTween: the ease and loop kinds.
public enum LeanTweenType
{
    linear,
    easeInQuad,
    easeOutQuad,
    easeInExpo,
    easeOutExpo,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeOutBounce,
    easeOutElastic,
    punch,
    once,
    pingPong
}
