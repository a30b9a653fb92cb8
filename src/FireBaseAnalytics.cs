using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Starts Firebase, then the remote config fetch (FirebaseRemoteConfigHandler.FetchDataAsync,
/// which goes on to the GameSparks object), and sends the game's analytics events. A launch
/// scene object; made on first use otherwise.
/// </summary>
public class FireBaseAnalytics : MonoBehaviour
{
    #region SINGLETON
    static FireBaseAnalytics sInstance;

    public static FireBaseAnalytics Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<FireBaseAnalytics>();
                if (sInstance == null)
                {
                    GameObject lObject = new GameObject("FireBaseAnalytics");
                    sInstance = lObject.AddComponent<FireBaseAnalytics>();
                }
            }
            return sInstance;
        }
    }
    #endregion

    public bool isFirebaseInitialized { get; private set; }

    private Task<DependencyStatus> mDependencyTask;

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }
        else if (sInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        mDependencyTask = FirebaseApp.CheckAndFixDependenciesAsync();
    }

    void Update()
    {
        // The dependency check is polled here so that the fetch starts on the main thread.
        if (mDependencyTask == null || !mDependencyTask.IsCompleted)
        {
            return;
        }
        Task<DependencyStatus> lTask = mDependencyTask;
        mDependencyTask = null;

        if (lTask.IsFaulted || lTask.IsCanceled || lTask.Result != DependencyStatus.Available)
        {
            Debug.LogError("Firebase dependencies could not be resolved");
            return;
        }
        isFirebaseInitialized = true;
        Debug.Log("Firebase initialized, fetching remote config");
        FirebaseRemoteConfigHandler.Instance.onComplete = OnRemoteConfigFetched;
        FirebaseRemoteConfigHandler.Instance.FetchDataAsync();
    }

    /// <summary>
    /// Called by FirebaseRemoteConfigHandler when a fetch ends.
    /// </summary>
    public void OnRemoteConfigFetched(bool aIsSuccess)
    {
        Debug.Log("Remote config fetch " + (aIsSuccess ? "succeeded" : "failed, defaults in use"));
    }

    /// <summary>
    /// Parameters every event carries: the player's id, session and level. Callers add their own.
    /// </summary>
    public Dictionary<string, string> DefaultParams()
    {
        Dictionary<string, string> lParams = new Dictionary<string, string>();
        if (GSHelper.Instance != null)
        {
            lParams.Add("user_id", GSHelper.Instance._DeviceId);
            lParams.Add("session_id", GSHelper.Instance.sessionId);
            lParams.Add("session_rank", GSHelper.Instance.sessionRank.ToString());
        }
        if (ProfileManager.Instance != null)
        {
            lParams.Add("level", ProfileManager.Instance.pLevel.ToString());
        }
        return lParams;
    }

    public void SendEvent(string aEventName, Dictionary<string, string> aParams)
    {
        List<Parameter> lParameters = new List<Parameter>();
        foreach (KeyValuePair<string, string> lPair in aParams)
        {
            lParameters.Add(new Parameter(lPair.Key, lPair.Value));
        }
        FirebaseAnalytics.LogEvent(aEventName, lParameters.ToArray());
    }

    public void AnalyticsEvent(string aEventName)
    {
        FirebaseAnalytics.LogEvent(aEventName);
    }
}
