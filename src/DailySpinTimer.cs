using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// This class will start and stop timer for daily spin wheel
/// Attach to any object for use
/// </summary>
public class DailySpinTimer : MonoBehaviour
{
    #region SINGLETON INIT
    private static DailySpinTimer mInstance;

    public static DailySpinTimer Instance
    {
        get
        {
            return mInstance;
        }
    }
    #endregion //SINGLETON INIT

    public int _DailySpinDuration;
    private TimeWork.TimedProperty mDailySpinTimer = null;
    private bool mIsTimerActive = false;

    public UnityAction<bool> OnDailySpinTimerActivated = null;

    // Use this for initialization
    private void Awake()
    {
        // The first instance wins and persists across scenes; later duplicates are not destroyed
        // but are never the Instance.
        if (mInstance == null)
        {
            mInstance = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This function initializes the variables 
    /// </summary>
    private void Init()
    {
        if (mDailySpinTimer == null)
        {
            _DailySpinDuration = StaticGameData.Instance.pGlobalDataInstance._DailySpinRefreshDuration;
            mDailySpinTimer = new TimeWork.TimedProperty();
            // The key appears to identify the stored timer, so its progress can survive restarts.
            mDailySpinTimer.Init("K_DAILY_SPIN_TIMER", _DailySpinDuration, 1, true, true);
            // With time left from an earlier session, the timer resumes as active and listens for
            // completion.
            if (mDailySpinTimer.TimeToMaxInSeconds() > 0)
            {
                mIsTimerActive = true;
                mDailySpinTimer.ValueChanged += DailySpinTimer_ValueChanged;
            }
            else
            {
                mIsTimerActive = false;
            }

        }
    }

    /// <summary>
    /// This function starts the timer for DailySpin wheel.
    /// Always call this function to start the timer for daily spin.
    /// </summary>
    private void StartTimer()
    {
        if (mDailySpinTimer == null)
        {
            Debug.Log("mDailySpinTimer is NULL");
            mDailySpinTimer = new TimeWork.TimedProperty();
            mDailySpinTimer.Init("K_DAILY_SPIN_TIMER", _DailySpinDuration, 1, true, true);
            mDailySpinTimer.ValueChanged += DailySpinTimer_ValueChanged;
        }
        else
        {
            Debug.Log("mDailySpinTimer is NOT NULL");
            // Subscribes only when inactive, because completion unsubscribes; this avoids a double
            // handler.
            if (mIsTimerActive == false)
            {
                mDailySpinTimer.ValueChanged += DailySpinTimer_ValueChanged;

            }
        }

        // Lowering the level is what starts the cooldown; it ends when the level climbs back to
        // one.
        mDailySpinTimer.DecreaseLevel();
        mIsTimerActive = true;
        if (OnDailySpinTimerActivated != null)
        {
            OnDailySpinTimerActivated(true);
        }
    }

    /// <summary>
    /// This function is called when Timer value is changed
    /// </summary>
    private void DailySpinTimer_ValueChanged(int aChangedValue)
    {
        Debug.Log("DailySpinTimer_ValueChanged : " + aChangedValue);

        // Reaching level one or more means the cooldown is over and the spin is available again.
        if (aChangedValue >= 1)
        {
            Debug.Log("<color=red>DailySpinTimer is Deactivated</color>");
            // Unsubscribes so that StartTimer can subscribe again without adding duplicate
            // handlers.
            mDailySpinTimer.ValueChanged -= DailySpinTimer_ValueChanged;
            mIsTimerActive = false;
            if (OnDailySpinTimerActivated != null)
            {
                OnDailySpinTimerActivated(false);
            }
        }
    }

    public void OnActivateTimerClicked()
    {
        // Clicks made while the cooldown is running are ignored.
        if (mIsTimerActive == false)
        {
            Debug.Log("<color=green>Activate DailySpinTimer</color>");
            StartTimer();
        }
        else
        {
            Debug.Log("<color=red>DailySpinTimer - ALREADY ACTIVE</color>");
        }
    }


    /// <summary>
    /// This function checks wheter the timer has completed or not.
    /// False : completed
    /// True : not completed
    /// </summary>
    public bool IsTimerActive()
    {
        return mIsTimerActive;
    }

    /// <summary>
    /// This function returns remaing time 
    /// Returns nothing if the timer is complete
    /// </summary>
    public string GetFormattedRemaningTime()
    {
        // Returns an empty string whenever the timer is inactive, missing or not running.
        if ((true == mIsTimerActive) && (null != mDailySpinTimer) && (true == mDailySpinTimer.IsRunning()))
        {
            return mDailySpinTimer.GetFormattedRemaningTime();
        }
        return string.Empty;
    }

    /// <summary>
    /// This function returns the remainingTime in seconds.
    /// </summary>
    private long GetRemainingTimeInSeconds()
    {
        return mDailySpinTimer.GetRemainingTimeInSeconds();
    }

}
