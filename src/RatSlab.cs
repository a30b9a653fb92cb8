/*
 * Fires the GoingJump trigger on the assigned slab Animator.
 */
using UnityEngine;

public class RatSlab : MonoBehaviour
{
    public Animator _AnimatorRatSlab;
    public void RatGoingToJump()
    {
        _AnimatorRatSlab.SetTrigger("GoingJump");
    }
}
