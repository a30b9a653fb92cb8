using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An effect handed out by FxManager. It plays for _Duration seconds from the moment it is shown
/// (or activated), then hides itself and calls its completion callback; effects that stay until
/// their caller hides them override IsTimed.
/// </summary>
public class Generic_Fx : MonoBehaviour
{
    public float _Duration = 1f;

    private float mTimeLeft;
    private UnityAction mOnComplete;

    void OnEnable()
    {
        mTimeLeft = _Duration;
    }

    void Update()
    {
        if (!IsTimed())
        {
            return;
        }

        mTimeLeft -= Time.deltaTime;
        if (mTimeLeft <= 0f)
        {
            UnityAction lOnComplete = mOnComplete;
            mOnComplete = null;
            Hide();
            if (lOnComplete != null)
            {
                lOnComplete();
            }
        }
    }

    public void ShowFx(UnityAction aOnComplete = null)
    {
        mOnComplete = aOnComplete;
        mTimeLeft = _Duration;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    protected virtual bool IsTimed()
    {
        return true;
    }
}
