/*
 * Forwards ExitIdleLoop calls to AttackPetAnimatorEvent's static delegate, skipping the call when
 * nothing is subscribed.
 */
using UnityEngine;
using UnityEngine.Events;

public class AttackPetAnimEventHandler : MonoBehaviour 
{
    void ExitIdleLoop()
    {
        if (AttackPetAnimatorEvent._ExitIdleLoopEvent != null)
        {
            AttackPetAnimatorEvent._ExitIdleLoopEvent();
        }
    }
}
