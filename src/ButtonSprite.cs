using Lean.Touch;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A world-space sprite used as a button: a finger tap inside its BoxCollider2D invokes
/// _OnSpriteClick. A disabled collider blocks taps.
/// </summary>
public class ButtonSprite : MonoBehaviour
{
    public UnityEvent _OnSpriteClick = new UnityEvent();
    public BoxCollider2D _BoxCollider;

    void Awake()
    {
        if (_BoxCollider == null)
        {
            _BoxCollider = GetComponent<BoxCollider2D>();
        }
    }

    void OnEnable()
    {
        LeanTouch.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        LeanTouch.OnFingerTap -= OnFingerTap;
    }

    void OnFingerTap(LeanFinger aFinger)
    {
        if (_BoxCollider == null || !_BoxCollider.enabled || Camera.main == null)
        {
            return;
        }
        Vector3 lPoint = Camera.main.ScreenToWorldPoint(aFinger.ScreenPosition);
        Vector3 lScale = transform.lossyScale;
        float lCenterX = transform.position.x + _BoxCollider.offset.x * lScale.x;
        float lCenterY = transform.position.y + _BoxCollider.offset.y * lScale.y;
        float lHalfWidth = Mathf.Abs(_BoxCollider.size.x * lScale.x) * 0.5f;
        float lHalfHeight = Mathf.Abs(_BoxCollider.size.y * lScale.y) * 0.5f;
        if (Mathf.Abs(lPoint.x - lCenterX) <= lHalfWidth && Mathf.Abs(lPoint.y - lCenterY) <= lHalfHeight)
        {
            Tap();
        }
    }

    /// <summary>
    /// A tap on the sprite (also what the host calls to press it).
    /// </summary>
    public void Tap()
    {
        if (_BoxCollider != null && !_BoxCollider.enabled)
        {
            return;
        }
        _OnSpriteClick.Invoke();
    }
}
