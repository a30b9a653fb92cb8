// Replacement for InternetReachabilityVerifier: answers reachable unless a test sets StubReachable to false.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
    public static bool StubReachable = true;

    private static InternetReachabilityVerifier sInstance;

    // A scene may hold one; otherwise one is made on first use and kept across scenes.
    public static InternetReachabilityVerifier Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("InternetReachabilityVerifier");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<InternetReachabilityVerifier>();
            }
            return sInstance;
        }
    }

    void Awake()
    {
        sInstance = this;
    }

    public bool CheckForInternet()
    {
        return StubReachable;
    }
}
