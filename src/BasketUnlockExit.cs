/*
 * Fires one of two static delegates from each matching method; being static, every instance raises
 * the same subscribers, and a null delegate is skipped.
 */
using UnityEngine;
using UnityEngine.Events;

public class BasketUnlockExit : MonoBehaviour 
{
    public static UnityAction _BasketUnlockExitEvent;
    public static UnityAction _BasketUnlockInEvent;

    void BasketUnlockExitEvent()
    {
        if (_BasketUnlockExitEvent != null)
        {
            _BasketUnlockExitEvent();
        }
    }

    void BasketUnlockInEvent()
    {
        if (_BasketUnlockInEvent != null)
        {
            _BasketUnlockInEvent();
        }
    }
}
