/*
 * Sets Firebase Remote Config defaults, fetches fresh values, and turns them into startup
 * decisions for the game. FetchDataAsync installs defaults and starts the fetch; FetchComplete
 * activates the values only on success, then runs ParseFetchedData on success, on Error and
 * Throttled failures, and on Pending. ParseFetchedData reads ads data, picks the build type for
 * this app version and device, loads force-update versions for that build type, and decides
 * between a force-update popup, a maintenance popup, or instantiating gsObj. The order matters:
 * the build type must be set before SetForceUpdateData reads it, and onComplete must be assigned
 * before fetching.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using Firebase.RemoteConfig;
using Firebase.Extensions;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton component that fetches and applies remote startup configuration.
/// </summary>
public class FirebaseRemoteConfigHandler : MonoBehaviour
{
    private static FirebaseRemoteConfigHandler sInstance;
    /// <summary>
    /// Prefab instantiated when startup may continue; instantiatedGSObject holds the created copy.
    /// </summary>
    public GameObject gsObj;
    public GameObject instantiatedGSObject;

    /// <summary>
    /// Invoked with true only after a successful fetch and parse; every other handled fetch outcome
    /// passes false.
    /// </summary>
    public UnityAction<bool> onComplete;

    private string _CurrVersionValue;
    private string _LastForceUpdateVersion;
    private string _SystemMaintenance;
    private string _ForceUpdateText;
    private string _SkipUpdateText;
    public SettingsMenuLinks settingsMenuLinks;
    private SystemUnderMaintenanceObject systemUnderMaintenanceObject;
    /// <summary>
    /// Cached parts of Application.version, filled on first call to getApplicationVersion.
    /// </summary>
    private int[] AppVersionValues;

    /// <summary>
    /// Cached parts of _CurrVersionValue; once filled they are not rebuilt, so a later fetch does
    /// not change them.
    /// </summary>
    private int[] CurrVersionValueFromFirebase;
    private int[] LastVersionValueFromFirebase;

    public bool _isForceUpdateEnabled { get; private set; }
    /// <summary>
    /// Starts true and keeps the last comparison result; CheckForceUpdateAllow reads it back after
    /// recursing.
    /// </summary>
    private bool isForceUpdateAllowed = true;

    public string AdsData { get; private set; }

    public static FirebaseRemoteConfigHandler Instance
    {
        // Finds an existing handler in the scene, or creates a GameObject with one; AddComponent
        // runs Awake at once, which assigns sInstance.
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<FirebaseRemoteConfigHandler>();
                if (sInstance == null)
                {
                    GameObject gameObject = new GameObject("FirebaseRemoteConfigHandler");
                    gameObject.AddComponent<FirebaseRemoteConfigHandler>();
                }
                else
                {
                    DontDestroyOnLoad(sInstance.gameObject);
                }

            }

            return sInstance;
        }

    }

    /// <summary>
    /// Keeps the first handler and destroys the GameObject of any later duplicate, so only one
    /// survives scene loads.
    /// </summary>
    private void Awake()
    {
        if (sInstance != null)
        {
            if (this != sInstance)
            {
                Destroy(this.gameObject);
            }

        }
        else
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
    }
    private void Start()
    {
    }

    public void SetFirebaseValuesForRemoteConfig()
    {
        // These defaults answer GetValue until fetched values are activated. With them,
        // GameVersions is empty, so no build config is set, and maintenance is an empty string.
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
            {
                { "config_CurrVer", "1.0.0" },
                { "config_LastVer", "2.0.0" },
                { "config_ForceUpdate_Enable", false },
                { "config_System_Maintenance", string.Empty},
                { "BuildSpaceModifier", "{\"GameVersions\":[]}" },
                { "ADS_DATA", "{\"Items\":[{\"_CountryName\":\"DEFAULT\",\"_NetworkName\":[\"SUPERSONIC\"],\"_PriorityAndroid\":[1],\"_PriorityiOS\":[1],\"_AndroidRam\":[0],\"_iOSRam\":[0],\"_AndroidOS\":[\"0.0.0\"],\"_iOSOS\":[\"0.0.0\"]}]}"},
                { "config_ForceUpdate", "{\"FU_QA\":{\"Android\":{\"currentVersion\":\"0.0.40\",\"lastUpdateVersion\":\"0.0.35\",\"forceUpdate\":false},\"iOS\":{\"currentVersion\":\"0.0.24\",\"lastUpdateVersion\":\"0.0.24\",\"forceUpdate\":false}},\"FU_DEV\":{\"Android\":{\"currentVersion\":\"0.0.41\",\"lastUpdateVersion\":\"0.0.39\",\"forceUpdate\":false},\"iOS\":{\"currentVersion\":\"0.0.24\",\"lastUpdateVersion\":\"0.0.24\",\"forceUpdate\":false}},\"FU_LIVE\":{\"Android\":{\"currentVersion\":\"0.0.0\",\"lastUpdateVersion\":\"0.0.0\",\"forceUpdate\":false},\"iOS\":{\"currentVersion\":\"0.0.24\",\"lastUpdateVersion\":\"0.0.24\",\"forceUpdate\":false}}}" },
{"SettingsMenuLinks","{\"Link_TermsAndConditions\":\"https://www.gamestudio.example/tos\",\"Link_FBLike\":\"https://www.facebook.com/Sample-Game-Page/?\",\"Link_Tutorial\":\"\",\"Link_Support\":\"\",\"Link_PrivacyPolicy\":\"https://www.gamestudio.example/privacy\"}"}
            });
        Debug.Log("RemoteConfig configured and ready!");
    }

    public Task FetchDataAsync()
    {
        SetFirebaseValuesForRemoteConfig();
        // FirebaseRemoteConfig.FetchAsync() will fetch data from the Remote Config service.
        // After data is successfully fetched, it must be activated before newly fetched
        // data is available via GetValue().
        Debug.Log("Fetching data...");
        // A zero cache expiration asks the service for new values instead of reusing a recent
        // cached fetch.
        System.Threading.Tasks.Task fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        // FetchComplete must run on Unity's main thread because it shows popups and instantiates
        // objects; the returned task finishes after it.
        return fetchTask.ContinueWithOnMainThread(FetchComplete);
    }

    /// <summary>
    /// Reads activated or default values, then applies them: ads data, build type, force-update
    /// versions, startup checks, then settings links.
    /// </summary>
    private void ParseFetchedData()
    {
        AdsData = FirebaseRemoteConfig.GetValue("ADS_DATA").StringValue;
        // AdsData has to be assigned before this call.
        FillAdsRelatedData.Instance.FetchInitiaLaunchData();

        string buildSpaceModifierJson = FirebaseRemoteConfig.GetValue("BuildSpaceModifier").StringValue;
       
        BuildSpaceModifier buildSpaceModifier = JsonUtility.FromJson<BuildSpaceModifier>(buildSpaceModifierJson);
        _SystemMaintenance = FirebaseRemoteConfig.GetValue("config_System_Maintenance").StringValue;
        // Only entries whose Version equals Application.version apply; if none match, the build
        // type is left as it was.
        for (int i = 0; i < buildSpaceModifier.GameVersions.Length; i++)
        {
            if(buildSpaceModifier.GameVersions[i].Version == Application.version)
            {
                // Stays true only when no device ID matched, which selects the version's default
                // build space below.
                bool  detailsFound= true;
                for(int j=0;j< buildSpaceModifier.GameVersions[i].Details.Length;j++)
                {
                    for(int k=0;k< buildSpaceModifier.GameVersions[i].Details[j].DeviceIds.Length;k++)
                    {
                        // A matching device overrides the default; if several entries match, the
                        // last SetBuildConfig call wins.
                        if (SystemInfo.deviceUniqueIdentifier == buildSpaceModifier.GameVersions[i].Details[j].DeviceIds[k])
                        {
                            bool Preview = false;
                            // Case-insensitive: "Preview" and "PREVIEW" both count; any other
                            // value means live.
                            if(buildSpaceModifier.GameVersions[i].Details[j].PreviewOrLive.ToLower() == "preview")
                            {
                                Preview = true;
                            }
                            detailsFound = false;
                            SetBuildConfig(buildSpaceModifier.GameVersions[i].Details[j].PointToSpace, Preview);

                        }
                    }
                }
                if(detailsFound)
                {
                    bool Preview = false;
                    if (buildSpaceModifier.GameVersions[i].Default_PreviewOrLive.ToLower() == "preview")
                    {
                        Preview = true;
                        // Only the default path updates ProductionBuild; device overrides leave it
                        // unchanged.
                        AnalyticsCheck.Instance.ProductionBuild = false;
                    }
                    else
                    {
                        Preview = false;
                        AnalyticsCheck.Instance.ProductionBuild = true;
                    }
                    SetBuildConfig(buildSpaceModifier.GameVersions[i].Default_BuildSpace, Preview);
                }
                
                
            }
        }

        string forceUpdateJson = FirebaseRemoteConfig.GetValue("config_ForceUpdate").StringValue;
        ForceUpdateData forceUpdateData = JsonUtility.FromJson<ForceUpdateData>(forceUpdateJson);
        // Must follow the build config above, because SetForceUpdateData picks its section from
        // the current build type.
        SetForceUpdateData(forceUpdateData);

        // Always passes true, so the popups or gsObj may appear even when the fetch failed and
        // older or default values were parsed.
        CheckForceUpdateOrSystemUnderMaintenance(true);

        // settingsMenuLinks stays null until a parse runs.
        settingsMenuLinks = JsonUtility.FromJson<SettingsMenuLinks>(FirebaseRemoteConfig.GetValue("SettingsMenuLinks").StringValue);

    }

    /// <summary>
    /// Matching is case-sensitive; any string not listed, including null, maps to LIVE. For example
    /// "qa" becomes LIVE, not QA.
    /// </summary>
    private void SetBuildConfig(string buildType,bool isPreview)
    {
        Debug.LogError("SetBuildConfig:");
        switch (buildType)
        {
            case "QA":
                BuildMeta.instance.SetBuildType(BuildMeta.BuildType.QA,isPreview);
                break;
            case "DEV":
                BuildMeta.instance.SetBuildType(BuildMeta.BuildType.DEV, isPreview);
                break;
            case "DEG":
                BuildMeta.instance.SetBuildType(BuildMeta.BuildType.DEG, isPreview);
                break;
            case "STORE_ANDROID":
                BuildMeta.instance.SetBuildType(BuildMeta.BuildType.STORE_Android, isPreview);
                break;
            case "STORE_IOS":
                BuildMeta.instance.SetBuildType(BuildMeta.BuildType.STORE_iOS, isPreview);
                break;
            default:
                BuildMeta.instance.SetBuildType(BuildMeta.BuildType.LIVE, isPreview);
                break;
        }
    }

    private void FetchComplete(Task fetchTask)
    {
        // These branches only log; what happens next depends on LastFetchStatus below.
        if (fetchTask.IsCanceled)
        {
            Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            Debug.Log("Fetch completed successfully!");
        }

        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:

                // Only a successful fetch is activated; other outcomes parse whatever was active
                // before or the defaults.
                FirebaseRemoteConfig.ActivateFetched();
                Debug.Log("Remote data loaded and ready (last fetch time {0}).");
                ParseFetchedData();
                onComplete(true);
                Debug.LogError(_CurrVersionValue + " App Version :" + Application.version + " _isForceUpdateEnabled :" + _isForceUpdateEnabled + " sysMaintenance :" + _SystemMaintenance+" ADsData "+ AdsData);
                break;
            // Error and Throttled still parse and apply the old values; any other failure reason
            // skips parsing but still reports false.
            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        ParseFetchedData();

                        Debug.Log("Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        ParseFetchedData();
                        Debug.Log($"Fetch throttled until {info.ThrottledEndTime}");
                        break;
                }
                onComplete(false);
                break;
            case LastFetchStatus.Pending:
                Debug.Log("Latest Fetch call still pending.");
                ParseFetchedData();
                onComplete(false);
                break;
        }
    }

    /// <summary>
    /// Callback for both the force-update and maintenance popups: hides the popup and opens the
    /// store page for this app identifier using the market URI scheme.
    /// </summary>
    private void OnForcedUpdateOkClicked(int aResult)
    {
        Debug.LogError("OnForcedUpdateOkClicked:"+aResult);
        PopupManager.Instance.Hide(true);
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>
    /// Splits Application.version on dots and caches integers; "1.2.3" gives [1,2,3]. An empty part
    /// stops parsing and leaves the rest zero, and int.Parse throws FormatException for a
    /// non-numeric part.
    /// </summary>
    public int[] getApplicationVersion()
    {
        if (AppVersionValues == null)
        {
            string[] values = Application.version.Split('.');
            AppVersionValues = new int[values.Length];
            for (int i = 0; i < AppVersionValues.Length; i++)
            {
                if (values[i] != null && values[i] != string.Empty)
                {
                    AppVersionValues[i] = int.Parse(values[i]);
                }
                else
                {
                    break;
                }
            }
        }
        return AppVersionValues;
    }

    /// <summary>
    /// Needs _CurrVersionValue set by SetForceUpdateData first; "0.0.41" gives [0,0,41].
    /// </summary>
    public int[] GetFirebaseCurrForceUpdateValues()
    {
        if (CurrVersionValueFromFirebase == null)
        {
            string[] values = _CurrVersionValue.Split('.');
            int[] temp = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                temp[i] = int.Parse(values[i]);
            }
            CurrVersionValueFromFirebase = temp;
        }
        return CurrVersionValueFromFirebase;
    }

    /// <summary>
    /// Same parsing as the current-version getter, applied to _LastForceUpdateVersion.
    /// </summary>
    public int[] GetFirebaseLastForceUpdateValues()
    {
        if (LastVersionValueFromFirebase == null)
        {
            string[] values = _LastForceUpdateVersion.Split('.');
            int[] temp = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                temp[i] = int.Parse(values[i]);
            }
            LastVersionValueFromFirebase = temp;
        }
        return LastVersionValueFromFirebase;
    }

    /// <summary>
    /// Compares versions part by part from index, returning true when the remote version is
    /// greater. Example: remote [0,0,41] and app [0,0,40] are equal at indices 0 and 1, and 41 &gt;
    /// 40 at index 2 gives true. Equal [1,0] and [1,0] gives false; remote [1,0,1] and app [1,0]
    /// gives true because the remote has an extra part.
    /// </summary>
    public bool CheckForceUpdateAllow(int[] FireBaseValue, int[] AppValue, int index)
    {
        switch (GetCompareValue(FireBaseValue[index], AppValue[index]))
        {
            case 0:
                isForceUpdateAllowed = true;
                break;
            case 1:
                isForceUpdateAllowed = false;
                break;
            case 2:
                index = index + 1;
                if (index < FireBaseValue.Length && index < AppValue.Length)
                {
                    // The recursive result is not read. The outcome travels back through the
                    // isForceUpdateAllowed field, which this call sets before the outer return.
                    CheckForceUpdateAllow(FireBaseValue, AppValue, index);
                }
                else
                {
                    if (index < FireBaseValue.Length)
                    {
                        isForceUpdateAllowed = true;
                    }
                    else
                    {
                        isForceUpdateAllowed = false;
                    }
                }
                break;
            default:
                break;
        }

        return isForceUpdateAllowed;
    }

    /// <summary>
    /// Returns 0 when x is greater, 1 when x is smaller, and 2 when they are equal, which is the
    /// code that tells CheckForceUpdateAllow to move to the next part.
    /// </summary>
    private int GetCompareValue(int x, int y)
    {
        if (IsGreaterThen(x, y))
        {
            return 0;
        }
        else if (IsLessThen(x, y))
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    private bool IsGreaterThen(int x, int y)
    {
        if (x > y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsLessThen(int x, int y)
    {
        if (x < y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Force update wins over maintenance; when neither applies, gsObj is instantiated so startup
    /// continues. Maintenance reads only the Android section.
    /// </summary>
    private void CheckForceUpdateOrSystemUnderMaintenance(bool isSuccess)
    {
       // Compares the remote current version with the app version starting at index 0, so this
       // depends on SetForceUpdateData having already run.
       bool isForceUpdateAllow=  Instance.CheckForceUpdateAllow(Instance.GetFirebaseCurrForceUpdateValues(), Instance.getApplicationVersion(), 0);
        Debug.LogError("(SystemInfo.deviceUniqueIdentifier:" + SystemInfo.deviceUniqueIdentifier);
        systemUnderMaintenanceObject = JsonUtility.FromJson<SystemUnderMaintenanceObject>(_SystemMaintenance);


        bool SysMaint = false;
        // Maintenance is on only when Enable equals 1; the null check skips it when parsing the
        // JSON produced no object.
        if(systemUnderMaintenanceObject != null && systemUnderMaintenanceObject.SystemUnderMaintenance.Android.Enable==1)
        {
            SysMaint = true;
        }

        if (isSuccess)
        {
            if (Instance._isForceUpdateEnabled && isForceUpdateAllow)
            {
                // The close button is hidden, so the OK path to the store is the only way out of
                // this popup.
                var genericPopup = PopupManager.Instance.ShowPopup("GenericPopup", "UPDATE", "New update available, please update", OnForcedUpdateOkClicked);

                genericPopup.GetComponent<GenericPopup>().HideCloseButton();
            }
            else if (SysMaint)
            {
                PopupManager.Instance.ShowPopup("pfSystemUnderMaintenance", systemUnderMaintenanceObject.SystemUnderMaintenance.Android.Popup_Title,
                        systemUnderMaintenanceObject.SystemUnderMaintenance.Android.Popup_Des, OnForcedUpdateOkClicked);


                // Devices on the maintenance list still get gsObj alongside the popup, letting
                // them continue past maintenance.
                for (int i = 0; i < systemUnderMaintenanceObject.SystemUnderMaintenance.Android.DeviceIds.Length; i++)
                {
                    if (SystemInfo.deviceUniqueIdentifier == systemUnderMaintenanceObject.SystemUnderMaintenance.Android.DeviceIds[i])
                    {
                        instantiatedGSObject = Instantiate(gsObj);
                        break;
                    }
                }
            }
            else
            {
                instantiatedGSObject = Instantiate(gsObj);
            }
        }

    }

    /// <summary>
    /// DEG reads the DEV section, and both store types read the LIVE section; every case reads the
    /// Android entry. Build types not listed here leave the previous values untouched.
    /// </summary>
    private void SetForceUpdateData(ForceUpdateData forceUpdateData)
    {
        Debug.LogError("BuildMeta.instance.GetBuildType():" + BuildMeta.instance.GetBuildType());
        switch (BuildMeta.instance.GetBuildType())
        {
            case BuildMeta.BuildType.DEV:
                _CurrVersionValue = forceUpdateData.FU_DEV.Android.currentVersion;
                _LastForceUpdateVersion = forceUpdateData.FU_DEV.Android.lastUpdateVersion;
                _isForceUpdateEnabled = forceUpdateData.FU_DEV.Android.forceUpdate;
                break;
            case BuildMeta.BuildType.DEG:
                _CurrVersionValue = forceUpdateData.FU_DEV.Android.currentVersion;
                _LastForceUpdateVersion = forceUpdateData.FU_DEV.Android.lastUpdateVersion;
                _isForceUpdateEnabled = forceUpdateData.FU_DEV.Android.forceUpdate;
                break;
            case BuildMeta.BuildType.QA:
                _CurrVersionValue = forceUpdateData.FU_QA.Android.currentVersion;
                _LastForceUpdateVersion = forceUpdateData.FU_QA.Android.lastUpdateVersion;
                _isForceUpdateEnabled = forceUpdateData.FU_QA.Android.forceUpdate;
                Debug.LogError("QA:" + _CurrVersionValue + ":" + _LastForceUpdateVersion + ":" + _isForceUpdateEnabled);
                break;
            case BuildMeta.BuildType.LIVE:
                _CurrVersionValue = forceUpdateData.FU_LIVE.Android.currentVersion;
                _LastForceUpdateVersion = forceUpdateData.FU_LIVE.Android.lastUpdateVersion;
                _isForceUpdateEnabled = forceUpdateData.FU_LIVE.Android.forceUpdate;
                break;
            case BuildMeta.BuildType.STORE_iOS:
                _CurrVersionValue = forceUpdateData.FU_LIVE.Android.currentVersion;
                _LastForceUpdateVersion = forceUpdateData.FU_LIVE.Android.lastUpdateVersion;
                _isForceUpdateEnabled = forceUpdateData.FU_LIVE.Android.forceUpdate;
                break;
            case BuildMeta.BuildType.STORE_Android:
                _CurrVersionValue = forceUpdateData.FU_LIVE.Android.currentVersion;
                _LastForceUpdateVersion = forceUpdateData.FU_LIVE.Android.lastUpdateVersion;
                _isForceUpdateEnabled = forceUpdateData.FU_LIVE.Android.forceUpdate;
                break;
        }
    }

    /// <summary>
    /// Returns the raw maintenance JSON string, not a parsed popup text.
    /// </summary>
    public string GetSystemUpdateMessage()
    {
        return _SystemMaintenance;
    }

    public string GetForceUpdateMessage()
    {
        return _ForceUpdateText;
    }

    public string GetSkipUpdateMessage()
    {
        return _SkipUpdateText;
    }

}

/// <summary>
/// Shape of the config_ForceUpdate JSON: one section each for QA, DEV and LIVE.
/// </summary>
[Serializable]
public class ForceUpdateData
{
    public ForceUpdatePlatform FU_QA;
    public ForceUpdatePlatform FU_DEV;
    public ForceUpdatePlatform FU_LIVE;
    /// <summary>
    /// Creates every section, so a directly constructed instance has no null parts.
    /// </summary>
    public ForceUpdateData()
    {
        FU_QA = new ForceUpdatePlatform();
        FU_DEV = new ForceUpdatePlatform();
        FU_LIVE = new ForceUpdatePlatform();
    }
}

[Serializable]
public class ForceUpdatePlatform
{
    public ForceUpdateDetails Android;
    public ForceUpdateDetails iOS;
    public ForceUpdatePlatform()
    {
        Android = new ForceUpdateDetails();
        iOS = new ForceUpdateDetails();
    }
}

[Serializable]
public class ForceUpdateDetails
{
    public string currentVersion;
    public string lastUpdateVersion;
    public bool forceUpdate;
    /// <summary>
    /// A directly constructed entry holds version "0.0.24" with force update off.
    /// </summary>
    public ForceUpdateDetails()
    {
        currentVersion = "0.0.24";
        lastUpdateVersion = "0.0.24";
        forceUpdate = false;
    }
}

[Serializable]
public class BuildForStore
{
    public BuildForStorePlatform LIVE_TO_STORE;
    public bool LivePreviewMode;
    public BuildForStore()
    {
        LIVE_TO_STORE = new BuildForStorePlatform();
        LivePreviewMode = false;
    }
}

/// <summary>
/// Holds a store-to-live flag, a preview flag, and a version string that defaults to "0.0.24".
/// </summary>
[Serializable]
public class PointToStore
{
    public bool storeToLive;
    public bool previewBuild;
    public string versionCheck;
    public PointToStore()
    {
        storeToLive = false;
        previewBuild = false;
        versionCheck = "0.0.24";
    }
}

/// <summary>
/// Shape of the BuildSpaceModifier JSON: a list of per-app-version entries.
/// </summary>
[Serializable]
public class BuildSpaceModifier
{
    public VersionDetails[] GameVersions;
}
/// <summary>
/// Default_BuildSpace and Default_PreviewOrLive apply unless one of the Details lists this device.
/// </summary>
[Serializable]
public class VersionDetails
{
    public string Version;
    public string Default_BuildSpace;
    public string Default_PreviewOrLive;
    public DeviceDetails[] Details;
}
/// <summary>
/// PointToSpace goes through SetBuildConfig; PreviewOrLive is compared case-insensitively with
/// "preview".
/// </summary>
[Serializable]
public class DeviceDetails
{
    public string PointToSpace;
    public string PreviewOrLive;
    public string[] DeviceIds;
}

/// <summary>
/// Field names must match the keys in the SettingsMenuLinks JSON for JsonUtility to fill them.
/// </summary>
[Serializable]
public class SettingsMenuLinks
{
    public string Link_TermsAndConditions;
    public string Link_FBLike;
    public string Link_Tutorial;
    public string Link_Support;
    public string Link_PrivacyPolicy;
}

[Serializable]
public class SettingsMenuLinksDetails
{
    public SettingsMenuLinks settingsMenuLinks;
}

/// <summary>
/// Top-level shape of the config_System_Maintenance JSON.
/// </summary>
[Serializable]
public class SystemUnderMaintenanceObject
{
    public SystemUnderMaintenancePlatform SystemUnderMaintenance;
}

/// <summary>
/// Enable equal to 1 switches maintenance on; the popup title and description come from Popup_Title
/// and Popup_Des, and listed DeviceIds still get gsObj.
/// </summary>
[Serializable]
public class SystemUnderMaintenanceData
{
    public int Enable;
    public string Popup_Title;
    public string Popup_Des;
    public string[] DeviceIds;
}
