/*
 * Loads static game tables through FileManager and keeps them in memory for other code, which
 * reaches them through the static Instance. Awake stores the instance. Start then waits for the
 * game-launch download checkpoint and requests the global, theme-order and daily-spin data. Only
 * after the theme-order callback sets ThemeorderDataDone does it request card sets and pet info.
 * Each load runs FileManager.GetFileData as a coroutine, whose callback receives the file text and
 * either parses it with JsonHelper or passes CSV text to I2Utility's importer. Theme data loads on
 * demand and is cached by name, and the classes after this one are the serializable shapes of
 * those theme records.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CMSUtility;
using UnityEngine;
using UnityEngine.Events;

public class StaticGameData : MonoBehaviour
{
    /// <summary>
    /// Base name only; FillGlobalData appends ".json" when requesting it.
    /// </summary>
    public string _GlobalDBURL;
    /// <summary>
    /// Passed to GetFileData for every JSON file, while both CSV localization files are always
    /// requested with false.
    /// </summary>
    public bool _Encrypted = true;
    public string _DummySlotValuesURL = "DummySlotValues";
    
    public string _PetRaidDBURL;
    public string _PetAttackDBURL;
    public string _PetShieldDBURL;

    /// <summary>
    /// Base names without extension: FillCardSetData appends ".json" to this one and ".csv" to the
    /// localization name below.
    /// </summary>
    public string _CardSetDBURL = "CardSetData";
    public string _CardSetLocalizeFileURL = "Txt_CardSetData";

    /// <summary>
    /// Set in Awake, so Instance is null until this object has awoken; with several instances, the
    /// last one to awake replaces the others.
    /// </summary>
    private static StaticGameData sInstance;
    /// <summary>
    /// Serialized so it shows in the Inspector, but FillGlobalData overwrites it with the first row
    /// of the global data file.
    /// </summary>
    [SerializeField]
    private GlobalData mGlobalDataInstance;

    /// <summary>
    /// Cache for GetThemeData, keyed by the theme name exactly as passed in.
    /// </summary>
    private Dictionary<string, ThemeData> _DictThemeData = new Dictionary<string, ThemeData>();
    /// <summary>
    /// Theme names in the order the theme-order file lists them.
    /// </summary>
    public List<string> _ThemeOrderDataList = new List<string>();
    public List<DailySpinPayoutData> _DailySpinPayoutList = new List<DailySpinPayoutData>();
    public List<PetInfo> _ListPetInfo = new List<PetInfo>();
    /// <summary>
    /// Card sets keyed by _OrderId, read by GetCardSet and GetCardData.
    /// </summary>
    public Dictionary<int, CardSetData> _DictCardSetData = new Dictionary<int, CardSetData>();

    public static StaticGameData Instance
    {
        get
        {
            return sInstance;
        }
    }

    public GlobalData pGlobalDataInstance
    {
        get
        {
            return mGlobalDataInstance;
        }
    }

    public static UnityAction _FillPetDataCallBack;
    /// <summary>
    /// Set by the theme-order callback; WaitForIntialDataDownload waits on it before starting the
    /// card set and pet loads.
    /// </summary>
    public bool ThemeorderDataDone;
    public bool PetDataReadDone;
    private int count;

    void Awake()
    {
        sInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitForIntialDataDownload());
    }

    /// <summary>
    /// The global, theme-order and daily-spin loads are only started here, not awaited. When card
    /// sets and pet info are requested, only the theme-order load is known to have finished.
    /// </summary>
    IEnumerator WaitForIntialDataDownload()
    {
        yield return new WaitUntil(() => { return FileManager.Instance.GetDownloadStatus(FileDownloadCheckPoint.eGameLaunchCheckPoint); });
        FillGlobalData();
        FillThemeOrderData();
        FillDailySpinData();
        yield return new WaitUntil(() => true == ThemeorderDataDone);
        FillCardSetData();
        FillPetInfo();
    }

    /// <summary>
    /// If the pet-screen checkpoint is not yet downloaded, registers HandleFileDownloadSuccess with
    /// FileManager first and then starts that download; otherwise calls the handler at once with
    /// the same checkpoint.
    /// </summary>
    public void DownloadPetRelatedData()
    {
        if (!FileManager.Instance.GetDownloadStatus(FileDownloadCheckPoint.ePetScreenCheckPoint))
        {
            FileManager.Instance.RegisterFileEvents(HandleFileDownloadSuccess);
            DownloadManager.Instance.StartRequireFilesDownload(FileDownloadCheckPoint.ePetScreenCheckPoint);
        }
        else
        {
            HandleFileDownloadSuccess(FileDownloadCheckPoint.ePetScreenCheckPoint);
        }
    }

    void HandleFileDownloadSuccess(FileDownloadCheckPoint aCheckPoint)
    {
    }

    /// <summary>
    /// The file must yield at least one row: only row 0 is kept, and an empty result makes the
    /// index access fail.
    /// </summary>
    void FillGlobalData()
    {
        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, _GlobalDBURL + ".json", _Encrypted, (string str) =>
        {
            GlobalData[] globalDataRows = JsonHelper.FromJson<GlobalData>(str);
            mGlobalDataInstance = globalDataRows[0];
        }));
    }

    /// <summary>
    /// Appends each row's _ThemeName without clearing the list. The done flag is raised only after
    /// the loop, so waiters see the complete list.
    /// </summary>
    void FillThemeOrderData()
    {
        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, "ThemeOrderData.json", _Encrypted, (string str) =>
        {
            ThemeOrderData[] sData = JsonHelper.FromJson<ThemeOrderData>(str);

            for (int i = 0; i < sData.Length; i++)
            {
                _ThemeOrderDataList.Add(sData[i]._ThemeName);
            }

            ThemeorderDataDone = true;
        }));
    }

    /// <summary>
    /// Appends each parsed row, with its free and paid lists, to _DailySpinPayoutList in file
    /// order.
    /// </summary>
    void FillDailySpinData()
    {
        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, "DailySpinPayOut.json", _Encrypted, (string str) =>
        {
            DailySpinPayoutData[] sData = JsonHelper.FromJson<DailySpinPayoutData>(str);

            for (int i = 0; i < sData.Length; i++)
            {
                _DailySpinPayoutList.Add(sData[i]);
            }
        }));
    }

    /// <summary>
    /// A cached theme is passed to callback at once, before returning. Otherwise two loads start,
    /// one for the theme's CSV localization text for I2Utility and one for its JSON data, and
    /// callback runs when the JSON arrives. A null callback is allowed on both paths.
    /// </summary>
    public void GetThemeData(string aThemeName, UnityAction<ThemeData> callback)
    {
        ThemeData td = null;

        if (_DictThemeData.TryGetValue(aThemeName, out td))
        {
            if (callback != null)
            {
                callback(td);
            }
            return;
        }

        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, aThemeName + ".csv", false, (string str) =>
        {
            I2Utility.Instance._RefImportCSVFile.AddLocalizeFile(str);
        }));

        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, aThemeName + ".json", _Encrypted, (string str) =>
        {
            ThemeData[] themeDataRows = JsonHelper.FromJson<ThemeData>(str);
            td = themeDataRows[0];

            // Two calls for the same uncached theme both download it. This check stops the later
            // arrival from calling Dictionary.Add with an existing key, which throws, so the first
            // arrival's row stays cached.
            if (!_DictThemeData.ContainsKey(aThemeName))
            {
                _DictThemeData.Add(aThemeName, td);
            }

            if (callback != null)
            {
                callback(td);
            }
        }));
    }

    /// <summary>
    /// Appends every parsed PetInfo row to _ListPetInfo in file order.
    /// </summary>
    void FillPetInfo()
    {
        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, "PetInfo.json", _Encrypted, (string str) =>
        {
            PetInfo[] sData = JsonHelper.FromJson<PetInfo>(str);

            for (int i = 0; i < sData.Length; i++)
            {
                _ListPetInfo.Add(sData[i]);
            }
        }));
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each set's _OrderId must be unique in the file.
    /// The CSV localization load runs alongside as its own coroutine.
    /// </summary>
    void FillCardSetData()
    {
        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, _CardSetDBURL + ".json", _Encrypted, (string str) =>
        {
            CardSetData[] sData = JsonHelper.FromJson<CardSetData>(str);

            for (int i = 0; i < sData.Length; i++)
            {
                _DictCardSetData.Add(sData[i]._OrderId, sData[i]);
            }
        }));

        StartCoroutine(FileManager.Instance.GetFileData(string.Empty, _CardSetLocalizeFileURL + ".csv", false, (string str) =>
        {
            I2Utility.Instance._RefImportCSVFile.AddLocalizeFile(str);
        }));
    }

    /// <summary>
    /// Returns the set with order id aId, or null when no such set is loaded, including before the
    /// card set file has arrived.
    /// </summary>
    public CardSetData GetCardSet(int aId)
    {
        CardSetData setData = null;
        if (_DictCardSetData.TryGetValue(aId, out setData))
        {
            return setData;
        }

        return null;
    }

    /// <summary>
    /// Searches the set's _ListCardsData in order and returns the first card whose _CardId equals
    /// aCardId, or null when the set or the card is missing.
    /// </summary>
    public CardsData GetCardData(int aSetId, int aCardId)
    {
        CardSetData setData = GetCardSet(aSetId);

        if (null == setData)
            return null;

        for (int i = 0; i < setData._ListCardsData.Count; i++)
        {
            if (aCardId == setData._ListCardsData[i]._CardId)
            {
                return setData._ListCardsData[i];
            }
        }

        return null;
    }
}

/// <summary>
/// Theme record in its ready form: positions and scales are Vector3, while raid images, dishes,
/// slot payouts and custom images are lists. GetThemeData parses one from each theme's JSON and
/// caches it.
/// </summary>
[Serializable]
public class ThemeData
{
    public int _OrderId;
    public string _FolderPath;
    public string _RestaurantName;
    public string _BgImageUrl;
    public string _Desc;

    public int _SucessAttackReward;
    public int _FilureAttackReward;

    public DishDetail _ZeroLevelDishDetail;

    public List<RestaurantDishDetail> _RestaurantDishDetail = new List<RestaurantDishDetail>();
    public List<RaidDetail> _RaidDetailList = new List<RaidDetail>();

    public string _SlotBgImgUrl;
    public Vector3 _SlotBgImgScale;
    public Vector3 _SlotBgImgPos;
    public string _SlotHeaderImgUrl;
    public Vector3 _SlotHeaderImgScale;
    public Vector3 _SlotHeaderImgPos;

    public List<SlotPayOut> _SlotPayOut = new List<SlotPayOut>();

    public string _CoinSlotUrl;
    public string _RaidSlotUrl;
    public string _BagSlotUrl;
    public string _EnergySlotUrl;
    public string _ShieldSlotUrl;
    public string _AttackSlotUrl;
    public string _JackPotSlotUrl;

    public List<RestoCustomImage> _ListRestoCustomImgaes = new List<RestoCustomImage>();
    public List<SlotCustomImage> _ListSlotCustomImgaes = new List<SlotCustomImage>();
}

/// <summary>
/// One custom image with a scale and position, two bools for whether it appears in the restaurant
/// and in the raid, and a layer name plus an order within that layer.
/// </summary>
[Serializable]
public class RestoCustomImage
{
    public string _RestoCustomImgURL;
    public Vector3 _RestoCustomImgScale;
    public Vector3 _RestoCustomImgPosition;

    public bool _RestoCustomImgExistInResto;
    public bool _RestoCustomImgExistInRaid;

    public string _RestoCustomImgLayerName;
    public int _RestoCustomImgLayerOrder;
}

/// <summary>
/// Slot-side counterpart of RestoCustomImage, with a single existence flag.
/// </summary>
[Serializable]
public class SlotCustomImage
{
    public string _SlotCustomImgURL;
    public Vector3 _SlotCustomImgScale;
    public Vector3 _SlotCustomImgPositions;

    public bool _SlotCustomImgExist;

    public string _SlotCustomImgLayerName;
    public int _SlotCustomImgLayerOrder;
}

[Serializable]
public class RestaurantDishDetail
{
    public string _DishName;
    public string _DishDesc;
    public Vector3 _DishPos;
    public Vector3 _DishScale;
    public string _Type;
    public List<DishDetail> _DishDetailList = new List<DishDetail>();

    /// <summary>
    /// Overwritten on every read of _DISHTYPE, so it holds only the last value computed.
    /// </summary>
    DISHTYPE mDishType = DISHTYPE.NOTHING;

    /// <summary>
    /// Recomputed from _Type on each read by exact, case-sensitive ordinal match: "food" gives
    /// FOOD, "drink" gives DRINK, and anything else, including "Food" or null, gives NOTHING.
    /// </summary>
    public DISHTYPE _DISHTYPE
    {
        get
        {
            if (string.CompareOrdinal(_Type, "food") == 0)
            {
                mDishType = DISHTYPE.FOOD;
            }
            else if (string.CompareOrdinal(_Type, "drink") == 0)
            {
                mDishType = DISHTYPE.DRINK;
            }
            else
            {
                mDishType = DISHTYPE.NOTHING;
            }

            return mDishType;
        }
    }
}

/// <summary>
/// One dish image paired with its attack-effect position.
/// </summary>
[Serializable]
public class DishDetail
{
    public string _ImageUrl;
    public Vector3 _AttackEffectPos;
}

/// <summary>
/// One raid image with its Vector3 position.
/// </summary>
[Serializable]
public class RaidDetail
{
    public string _RaidImageUrl;
    public Vector3 _RaidPos;
}

/// <summary>
/// A single pay value for one spin output string.
/// </summary>
[Serializable]
public class SlotPayOut
{
    public string _SpinOutPut;
    public int _PayValue;
}
