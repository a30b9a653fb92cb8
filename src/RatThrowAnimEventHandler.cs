/*
 * Sets RatBackJump's shared static flags to true; none are cleared here, and RatBackJump.OnEnable
 * resets them.
 */
using UnityEngine;

public class RatThrowAnimEventHandler : MonoBehaviour
{
    public void OnThrowComplete()
    {
        RatBackJump._IsThrowCompleted = true;
    }

    public void OnTrapped()
    {
        RatBackJump._IsInTrap = true;
    }
    public void DishIsOutOfScreen()
    {
        RatBackJump._IsOutOfScreen = true;
    }
}
