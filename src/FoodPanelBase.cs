using UnityEngine;

/// <summary>
/// This class performs FadeIn/ FadeOff animation on Food Panels
/// </summary>
public class FoodPanelBase : MonoBehaviour
{

    private Animator mAnimator;
    private CanvasGroup mCanvasGroup;

    // Use this for initialization
    void Start()
    {
		// Panels start fully transparent, and the animator's FadeIn trigger is what shows them.
		mCanvasGroup = GetComponent<CanvasGroup>();
		if (mCanvasGroup != null)
		{
			mCanvasGroup.alpha = 0f;
		}

       mAnimator = GetComponent<Animator>(); 
    }

    /// <summary>
    /// Starts fade in animation for Food Panels
    /// </summary>
    public void FadeIn()
    {
        // Both fades do nothing when the object has no Animator.
        if (mAnimator != null)
        {
           mAnimator.SetTrigger("FadeIn");
        }
    }

    /// <summary>
    /// Starts fade out animation for Food Panels
    /// </summary>
    public void FadeOut()
    {
        if (mAnimator != null)
        {
           mAnimator.SetTrigger("FadeOut");
        }
    }
	
	// Update is called once per frame
	private void Update () 
	{
		
	}
}
