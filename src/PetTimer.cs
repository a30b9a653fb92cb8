/*
 * Keeps a countdown for one pet's active period using a TimedProperty. The constructor subtracts
 * the global timer's running time from the pet's stored deactivation time, and starts a countdown
 * only if some time remains. StartTimer replaces any existing countdown. When ValueChanged reports
 * a positive value, the pet is deactivated in ProfileManager, the end callback runs and
 * DestroyTimer tears the countdown down.
 */
using System;
using TimeWork;
using UnityEngine;
using UnityEngine.Events;

public class PetTimer
{
    public TimedProperty mTimer;

    PetInfo mPetInfo;

    string mTimerId;

    private UnityAction<PetType> mTimerEndCallback;

    public PetTimer(PetInfo aPetInfo, UnityAction<PetTimer> aTimerStartCallback, UnityAction<PetType> aTimerEndCallback = null)
    {
        mPetInfo = aPetInfo;

        // Every countdown this instance starts uses the same id, one per pet type.
        mTimerId = "K_TIMER_" + aPetInfo._Type;

        if (ProfileManager.Instance.IsActivePet(mPetInfo._Type))
        {
            long deactiveTime = ProfileManager.Instance.pPetInfo(aPetInfo._Type).DEACTIVE_TIME;
            long crtTime = GlobalTimer.Instance.GetRunningTime();
            // For example, deactivation 500 and running time 380 give 120 to StartTimer; a result
            // of 0 or less starts nothing.
            long duration = deactiveTime - crtTime;

            Debug.Log("PetTimer " + aPetInfo._Type + " - deactiveTime : " + deactiveTime + " | CT1 : " + crtTime + " | duration : " + duration);

            if (duration > 0) // still not pass EndTime
            {
                StartTimer(duration);
            }
        }

        if (aTimerStartCallback != null)
            aTimerStartCallback(this);

        // This is assigned after StartTimer, so an end raised during construction reaches no
        // callback.
        if (aTimerEndCallback != null)
            mTimerEndCallback = aTimerEndCallback;
    }

    public string pTimerId
    {
        get { return mTimerId; }
    }

    public void StartTimer(long aDuration)
    {
        // Destroying first keeps at most one TimedProperty and one ValueChanged handler per
        // instance.
        if (mTimer != null)
            DestroyTimer();

        mTimer = new TimedProperty();
        mTimer.ValueChanged += PetTimer_ValueChanged;
        mTimer.Init(mTimerId, aDuration, 1, false, true);
    }

    public void PetTimer_ValueChanged(int aValue)
    {
        if (aValue <= 0)
        {
            Debug.Log("<color=green>PetTimer_ValueChanged : " + mPetInfo._Type + " - START</color>");
            return;
        }

        Debug.Log("<color=red>PetTimer_ValueChanged : " + mPetInfo._Type + " - END</color>");
        ProfileManager.Instance.ActivatePet(mPetInfo._Type, false);

        if (mTimerEndCallback != null)
            mTimerEndCallback(mPetInfo._Type);

        DestroyTimer();

    }

    void DestroyTimer()
    {
        if (mTimer != null)
        {
            mTimer.ValueChanged -= PetTimer_ValueChanged;
            GlobalTimer.Instance.UnRegisterProperty(mTimer);
            mTimer.ClearTimerIds();
            mTimer = null;
        }
    }

    /// <summary>
    /// This needs a running countdown, because mTimer is null before StartTimer and after
    /// DestroyTimer.
    /// </summary>
    public String GetFormattedRemainingTime()
    {
        return mTimer.GetFormattedRemaningTime();
    }


}
