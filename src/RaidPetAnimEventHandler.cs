/*
 * Relays ExitIdleLoop to RaidPetAnimatorEvent's static delegate when it has a subscriber,
 * otherwise does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class RaidPetAnimEventHandler : MonoBehaviour 
{
    void ExitIdleLoop()
    {
        if (RaidPetAnimatorEvent._ExitIdleLoopEvent != null)
        {
            RaidPetAnimatorEvent._ExitIdleLoopEvent();
        }
    }
}
