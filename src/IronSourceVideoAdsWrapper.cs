/*
 * Wraps the IronSource SDK's rewarded video ads in one persistent component that AdsManager can
 * drive through IAdNetworksBaseClass. The members support this flow: InitMethod starts the SDK,
 * DoesAdsMeetConfig and iSAdsPlacementCapped check whether an ad can play, GetCoinPlacementName or
 * GetSpinPlacementName choose a placement, and ShowMethod plays it with a callback. SDK events
 * subscribed in OnEnable update a cached availability flag and, on reward, invoke the callback
 * kept in the static _RewardRecived. The reward amounts for a shown placement are left in the
 * public fields iCoinReward and iSpinReward when the placement name is requested.
 */
using UnityEngine;
using UnityEngine.Events;

public class IronSourceVideoAdsWrapper : MonoBehaviour, IAdNetworksBaseClass
{
    /// <summary>
    /// Each member name, through ToString, is the exact placement string passed to the SDK, so
    /// renaming a member changes which placement is requested and capped.
    /// </summary>
    public enum AdPlacementNamesVideo
    {
        coin1,
        coin2,
        coin3,
        coin4,
        coin5,
        coin6,
        coin7,
        coin8,
        coin9,
        coin10,
        upgrade_coin1,
        upgrade_coin2,
        upgrade_coin3,
        upgrade_coin4,
        upgrade_coin5,
        upgrade_coin6,
        upgrade_coin7,
        upgrade_coin8,
        upgrade_coin9,
        upgrade_coin10,
        Spins
    }

    private int pMemorySize;
    /// <summary>
    /// Written only by RewardedVideoAvailabilityChangedEvent and read by DoesAdsMeetConfig, so it
    /// stays false until the SDK first reports availability.
    /// </summary>
    bool isIronSorceAdsAvailable = false;
    /// <summary>
    /// Static and single-slot: each ShowMethod call replaces the previous callback, and nothing
    /// clears it after a reward.
    /// </summary>
    public static UnityAction<bool> _RewardRecived;

    static IronSourceVideoAdsWrapper sInstance;
    /// <summary>
    /// Falls back to searching the loaded scene when Awake has not yet run, and returns null if no
    /// such component exists.
    /// </summary>
    public static IronSourceVideoAdsWrapper Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = GameObject.FindObjectOfType<IronSourceVideoAdsWrapper>();
                if (sInstance != null)
                {
                    DontDestroyOnLoad(sInstance.gameObject);
                }
            }
            return sInstance;
        }
    }

    /// <summary>
    /// The first instance to wake becomes the singleton and survives scene loads; any later copy,
    /// such as one in a reloaded scene, destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != sInstance)
            {
                Destroy(this.gameObject);
            }
        }
    }


    /// <summary>
    /// Holds the SDK reward amount of the last placement chosen by GetCoinPlacementName; before
    /// that call it is 0 or whatever the Inspector set.
    /// </summary>
    public int iCoinReward;
    public int iSpinReward;
    public string GetSpinPlacementName()
    {
        // The spin reward is fixed at 1 here rather than read from the SDK placement as the coin
        // reward is.
        iSpinReward = 1;
        return AdPlacementNamesVideo.Spins.ToString();
    }

    /// <summary>
    /// Levels 1..10 map to coin1..coin10, or upgrade_coin1..upgrade_coin10 when bIsUpgradeCoin is
    /// true; for example level 3 upgrade gives "upgrade_coin3". A level outside 1..10 (such as
    /// a restaurant that content adds past the tenth) takes the nearest placement.
    /// </summary>
    public string GetCoinPlacementName(int iPlayerLevel, bool bIsUpgradeCoin)
    {
        string sPlacementName = string.Empty;
        // Clamping makes one switch case always match, so sPlacementName never stays empty; for
        // example level 0 becomes 1 and gives "coin1", and level 14 with bIsUpgradeCoin gives
        // "upgrade_coin10".
        iPlayerLevel = Mathf.Clamp(iPlayerLevel, 1, 10);
        if (bIsUpgradeCoin)
        {
            switch (iPlayerLevel)
            {
                case 1:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin1.ToString();
                    break;
                case 2:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin2.ToString();
                    break;
                case 3:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin3.ToString();
                    break;
                case 4:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin4.ToString();
                    break;
                case 5:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin5.ToString();
                    break;
                case 6:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin6.ToString();
                    break;
                case 7:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin7.ToString();
                    break;
                case 8:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin8.ToString();
                    break;
                case 9:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin9.ToString();
                    break;
                case 10:
                    sPlacementName = AdPlacementNamesVideo.upgrade_coin10.ToString();
                    break;
            }
        }
        else
        {
            switch (iPlayerLevel)
            {
                case 1:
                    sPlacementName = AdPlacementNamesVideo.coin1.ToString();
                    break;
                case 2:
                    sPlacementName = AdPlacementNamesVideo.coin2.ToString();
                    break;
                case 3:
                    sPlacementName = AdPlacementNamesVideo.coin3.ToString();
                    break;
                case 4:
                    sPlacementName = AdPlacementNamesVideo.coin4.ToString();
                    break;
                case 5:
                    sPlacementName = AdPlacementNamesVideo.coin5.ToString();
                    break;
                case 6:
                    sPlacementName = AdPlacementNamesVideo.coin6.ToString();
                    break;
                case 7:
                    sPlacementName = AdPlacementNamesVideo.coin7.ToString();
                    break;
                case 8:
                    sPlacementName = AdPlacementNamesVideo.coin8.ToString();
                    break;
                case 9:
                    sPlacementName = AdPlacementNamesVideo.coin9.ToString();
                    break;
                case 10:
                    sPlacementName = AdPlacementNamesVideo.coin10.ToString();
                    break;
            }
        }
        // Side effect: the coin reward is read from the SDK's placement data for the chosen name,
        // so callers should read iCoinReward after this call.
        iCoinReward = GetPlacementInfo(sPlacementName).getRewardAmount();
        return sPlacementName;
    }

    public void InitMethod()
    {
        // The device identifier is passed to the SDK as the user id; these configuration calls all
        // come before init.
        IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
        Debug.Log("MyAppStart Start called");
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        IronSource.Agent.shouldTrackNetworkState(true);
        IronSource.Agent.setAdaptersDebug(true);
        string id = IronSource.Agent.getAdvertiserId();
        Debug.Log("IronSource.Agent.getAdvertiserId : " + id);

        Debug.Log("IronSource.Agent.validateIntegration");
        IronSource.Agent.validateIntegration();

        Debug.Log("unity version" + IronSource.unityVersion());

        // SDK init
        Debug.Log("IronSource.Agent.init");
        // Both rewarded video and interstitial units are initialised, though this class subscribes
        // only to rewarded video events.
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: initilaze call");
    }

    /// <summary>
    /// The SDK events are static, so each handler is added on enable and must be removed on disable
    /// to keep a disabled or destroyed wrapper from still being called.
    /// </summary>
    void OnEnable()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
    }

    /// <summary>
    /// Mirrors OnEnable one for one; a handler added there without a removal here would run on a
    /// destroyed object.
    /// </summary>
    void OnDisable()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;

    }

    public void ShowMethod(UnityAction<bool> aAdCompletedCallback, string aPlacementName)
    {
        // The callback is stored before the show request because the reward arrives later through
        // RewardedVideoAdRewardedEvent.
        _RewardRecived = aAdCompletedCallback;
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: Meets Config of Capping and Ad availability then show ads");
        IronSource.Agent.showRewardedVideo(aPlacementName);
    }

    /// <summary>
    /// The only writer of the availability flag; the SDK calls it whenever its loaded-ad state
    /// changes.
    /// </summary>
    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        if (canShowAd)
        {
            Debug.Log("Get Ads Related Data :: network name :: Supersonic :: Ad availability ");
            isIronSorceAdsAvailable = true;
        }
        else
        {
            Debug.Log("Get Ads Related Data :: network name :: Supersonic :: No Ad availability");
            isIronSorceAdsAvailable = false;
        }
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: Ad"+ canShowAd);
    }

    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: ad opened");
    }

    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: reward");
        // A reward can arrive with no callback set when ShowMethod was never called, hence the
        // null check.
        if (_RewardRecived != null)
        {
            // Only this path invokes the callback, and only with true; close and show-failure
            // events log without calling it.
            _RewardRecived(true);
        }
    }

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: closed");
    }

    void RewardedVideoAdStartedEvent()
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: start");
    }

    void RewardedVideoAdEndedEvent()
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: End");
    }

    /// <summary>
    /// Logs the SDK error code and description; the stored callback is not invoked.
    /// </summary>
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: error  " + error.getCode() + ", description : " + error.getDescription());
        Debug.Log("I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }

    /// <summary>
    /// Passes the app's pause and resume state to the SDK.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        IronSource.Agent.onApplicationPause(isPaused);
    }


    public bool DoesAdsMeetConfig()
    {
        Debug.Log("Get Ads Related Data :: network name :: Supersonic :: Meets ");
        // Returns the cached flag without querying the SDK, so it reflects the last availability
        // event.
        return (isIronSorceAdsAvailable == true ? true : false);
    }

    public AdsManager.AdsNetworkPriority GetIdentifierForAdsNetwork()
    {
        return AdsManager.AdsNetworkPriority.SUPERSONIC;
    }

    public bool iSAdsPlacementCapped(string aPlacementName)
    {
        // Asks the SDK whether this placement has reached its configured cap; the name must match
        // an AdPlacementNamesVideo member string.
        if (IronSource.Agent.isRewardedVideoPlacementCapped(aPlacementName))
        {
            return true;
        }
        return false;
    }

    public IronSourcePlacement GetPlacementInfo(string placementName)
    {
        return IronSource.Agent.getPlacementInfo(placementName);
    }
}
