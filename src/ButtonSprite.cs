using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A world-space sprite used as a button: a tap invokes _OnSpriteClick. A disabled BoxCollider2D
/// blocks taps.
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

    /// <summary>
    /// A tap on the sprite (what the host calls to press it).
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
