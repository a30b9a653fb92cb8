/*
 * Fires the class-wide static _ExitIdleLoopEvent from ExitIdleLoop, so listeners subscribe without
 * needing any instance reference.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MonkeyAnimatorEvent : MonoBehaviour
{
    public static UnityAction _ExitIdleLoopEvent;

    void ExitIdleLoop()
    {
        if (_ExitIdleLoopEvent != null)
            _ExitIdleLoopEvent();
    }
}
