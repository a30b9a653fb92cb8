/*
 * Plays the outcome of a front attack on the assigned Animator: true fires the success trigger,
 * and false fires the failure trigger.
 */
using UnityEngine;

public class RatFrontAttack : MonoBehaviour
{
    public Animator _AnimatorRatFrontAttack;
    public void OnEnable()
    {
    }
    public void PlayAnim(bool aResult)
    {
        if (aResult)
        {
            _AnimatorRatFrontAttack.SetTrigger("SuccessfullAttack");
        }
        else
        {
            _AnimatorRatFrontAttack.SetTrigger("FailedAttack");
        }
    }
}
