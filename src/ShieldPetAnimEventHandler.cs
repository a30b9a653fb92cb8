/*
 * Passes ExitIdleLoop on to ShieldPetAnimatorEvent's static delegate, but only when a handler is
 * subscribed to it.
 */
using UnityEngine;
using UnityEngine.Events;

public class ShieldPetAnimEventHandler : MonoBehaviour 
{
    void ExitIdleLoop()
    {
        if (ShieldPetAnimatorEvent._ExitIdleLoopEvent != null)
        {
            ShieldPetAnimatorEvent._ExitIdleLoopEvent();
        }
    }
}
