/*
 * Holds the player's profile in a persistent singleton. A successful login event rebuilds the
 * login data, script data and wallet from the login answer. It then waits for the theme order
 * before loading the current theme. Card data that arrives before a login is kept and merged into
 * the script data at that login. The rest are read-through properties and checked add-or-consume
 * methods over that profile, plus the theme lookups that each enemy or leaderboard screen starts
 * by level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Mango;
using UnityEngine;
using UnityEngine.Events;

// The profile facade: builds the UserProfile from the login answer and answers what the screens ask
// about the player (wallet, level, pets, themes, bet).
public class ProfileManager : MonoBehaviour
{
    public enum ScreenType
    {
        UserRestaurant,
        SlotMachine,
        EnemyAttack,
        EnemyRaid,
        LeaderBoardRestaurant,
        LeaderboardMain,
        DailyBonus,
        Menu,
        PetScreen,
        CardScreen,
        MapScreen
    }

    #region Private Variables
    static ProfileManager sInstance;
    /// <summary>
    /// Starts at 1, and AddOrConsumeBetMultiplier keeps it within 1 to _MaxBetMultiplier.
    /// </summary>
    int mBetMultiplier = 1;
    #endregion

    #region Public Variables
    /// <summary>
    /// Listeners are set from outside. Of these, this class raises only _ShieldUpdate.
    /// </summary>
    public static UnityAction _CoinUpdate;
    public static UnityAction _ShieldUpdate;
    public static UnityAction _StarUpdate;
    public static UnityAction _RankUpdate;

    // The bet goes 1, 2 ... _MaxBetMultiplier, then back to 1.
    public int _MaxBetMultiplier = 3;

    public UserProfile _UserProfile = new UserProfile();

    // Null until loaded: callers wait for them to be set.
    [NonSerialized]
    public ThemeData _CurrThemeData;
    [NonSerialized]
    public ThemeData _AttackThemeData;
    [NonSerialized]
    public ThemeData _RaidThemeData;
    [NonSerialized]
    public ThemeData _LeaderBoardThemeData;

    // Leaderboard positions of the last visit; the leaderboards load and save it with PlayerPrefsPlus "lbPlayerPositions".
    public Dictionary<string, int> lbPlayerPositions = new Dictionary<string, int>();
    #endregion

    #region Properties
    /// <summary>
    /// Returns the last ProfileManager to wake, or null before any has woken.
    /// </summary>
    public static ProfileManager Instance
    {
        get { return sInstance; }
    }

    public ScreenType pScreenType { get; set; }

    public int pBetMultiplier
    {
        get { return mBetMultiplier; }
    }

    /// <summary>
    /// Stored as 1 for true and 0 for false. Any other stored value reads as false.
    /// </summary>
    public bool _IsFTUEComplete
    {
        get { return _UserProfile._UserScriptData._IsFTUEComplete == 1; }
        set { _UserProfile._UserScriptData._IsFTUEComplete = value ? 1 : 0; }
    }

    public int pLevel
    {
        get { return _UserProfile._UserScriptData._PlayerLevel; }
    }

    public int pRank
    {
        get { return _UserProfile._UserScriptData._PlayerRank; }
    }

    public long pCoin
    {
        get { return _UserProfile._UserWallet._Coins; }
    }

    public int pShield
    {
        get { return _UserProfile._UserWallet._Shields; }
    }

    public int pStar
    {
        get { return _UserProfile._UserWallet._Stars; }
    }

    /// <summary>
    /// Free and extra spins added together: 5 free and 2 extra give 7.
    /// </summary>
    public int pSpins
    {
        get { return _UserProfile._UserWallet._FreeSpins + _UserProfile._UserWallet._ExtraSpins; }
    }

    public int pPetXp
    {
        get { return _UserProfile._UserScriptData._PlayerXP; }
    }

    public int pPetFood
    {
        get { return _UserProfile._UserScriptData._PetFood; }
    }

    public bool pDailyspinPurchased
    {
        get { return _UserProfile._UserScriptData._PaidSpinPurchased == 1; }
    }
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        // Each manager that wakes takes over the instance, so the last one wins.
        sInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        // Subscribed only while enabled, so a disabled manager misses login and card events.
        GSHelper.OnGSLoginEvent += OnGSLogin;
        GSHelper.OnCardDataReceived += OnCardDataReceived;
    }

    void OnDisable()
    {
        GSHelper.OnGSLoginEvent -= OnGSLogin;
        GSHelper.OnCardDataReceived -= OnCardDataReceived;
    }
    #endregion

    #region Login
    // The login answer's scriptData holds the ScriptData fields and the Currencies fields side by side.
    // Login tables come first and the wallet last, because the wallet's listeners read the rest.
    void OnGSLogin(AuthenticationResponse aResponse, bool aIsSuccess)
    {
        if (!aIsSuccess)
        {
            return;
        }

        // The same JSON text is parsed twice below, once as ScriptData and once as Currencies.
        string lJson = aResponse.ScriptData.JSON;

        _UserProfile._UserLoginData = new UserLoginData();
        _UserProfile._UserLoginData.Init();

        _UserProfile._UserScriptData = new UserScriptData();
        _UserProfile._UserScriptData.Init(JsonUtility.FromJson<ScriptData>(lJson));
        // Card data that came before this login is merged now. Card data that comes later is only
        // stored until the next login.
        if (_UserProfile.cardSetDataRef != null)
        {
            _UserProfile._UserScriptData.UpdateCardSetData(_UserProfile.cardSetDataRef);
        }

        _UserProfile._UserWallet = new UserWallet();
        _UserProfile._UserWallet.Init(JsonUtility.FromJson<Currencies>(lJson));

        // The theme waits in a coroutine because the theme order may not be loaded yet at login.
        StartCoroutine(AssignThemeWhenReady());
    }

    void OnCardDataReceived(List<GSData> aCardData)
    {
        _UserProfile.cardSetDataRef = aCardData;
    }

    IEnumerator AssignThemeWhenReady()
    {
        // WaitUntil checks the flag once per frame until it is set.
        yield return new WaitUntil(() => StaticGameData.Instance.ThemeorderDataDone);
        AssignCurrentThemeData();
    }
    #endregion

    #region Themes
    // The theme of a level is entry level - 1 of the theme order.
    public void AssignCurrentThemeData()
    {
        // Cleared first, so callers waiting for a non-null theme get this level's theme and not
        // the previous one.
        _CurrThemeData = null;
        StaticGameData.Instance.GetThemeData(GetThemeName(pLevel), (ThemeData aThemeData) =>
        {
            _CurrThemeData = aThemeData;
        });
    }

    public void AssignEnemyThemeData(ScreenType aScreenType, int aLevel)
    {
        // Only attack, raid and leaderboard screens have a slot. Any other type returns with
        // nothing cleared or loaded.
        UnityAction<ThemeData> lCallback = null;
        switch (aScreenType)
        {
            case ScreenType.EnemyAttack:
                _AttackThemeData = null;
                lCallback = (ThemeData aThemeData) => { _AttackThemeData = aThemeData; };
                break;
            case ScreenType.EnemyRaid:
                _RaidThemeData = null;
                lCallback = (ThemeData aThemeData) => { _RaidThemeData = aThemeData; };
                break;
            case ScreenType.LeaderBoardRestaurant:
                _LeaderBoardThemeData = null;
                lCallback = (ThemeData aThemeData) => { _LeaderBoardThemeData = aThemeData; };
                break;
            default:
                return;
        }
        StaticGameData.Instance.GetThemeData(GetThemeName(aLevel), lCallback);
    }

    string GetThemeName(int aLevel)
    {
        return StaticGameData.Instance._ThemeOrderDataList[aLevel - 1];
    }

    public void LevelUp()
    {
        // Only the script data learns the new level. The current theme is not reloaded here.
        _UserProfile._UserScriptData.UpdatePlayerLevel(pLevel + 1);
    }

    // The last level (LAST_LEVEL of the login answer) is the end of the game.
    public bool HasReachedEndState()
    {
        // True at or past the last level: level 30 with a last level of 30 counts as the end.
        return pLevel >= _UserProfile._UserScriptData._LastLevel;
    }
    #endregion

    #region Cards
    public CardData GetSetCardData(int aSetId)
    {
        // Null when there is no card list or no set with that id. The first matching set wins.
        List<CardData> lCardData = _UserProfile._UserScriptData._CardData;
        if (lCardData == null)
        {
            return null;
        }
        for (int i = 0; i < lCardData.Count; i++)
        {
            if (lCardData[i].SetId == aSetId)
            {
                return lCardData[i];
            }
        }
        return null;
    }
    #endregion

    #region Pets
    public PetDetails pPetInfo(PetType aPetType)
    {
        PetDetails[] lPetData = _UserProfile._UserScriptData._PetData;
        // Matches the enum name with case ignored, so PetType.Attack finds a TYPE of "ATTACK" or
        // "attack". The first matching pet is returned, or null when none matches.
        string lType = aPetType.ToString();
        for (int i = 0; i < lPetData.Length; i++)
        {
            if (string.Equals(lPetData[i].TYPE, lType, StringComparison.OrdinalIgnoreCase))
            {
                return lPetData[i];
            }
        }
        return null;
    }

    public bool IsUnlockPet(PetType aPetType)
    {
        PetDetails lPet = pPetInfo(aPetType);
        // A pet missing from the list counts as locked. The checks below likewise treat it as
        // inactive and unselected, with level 0.
        return lPet != null && lPet.IsUnLock;
    }

    public bool IsActivePet(PetType aPetType)
    {
        PetDetails lPet = pPetInfo(aPetType);
        return lPet != null && lPet.IsActivate;
    }

    public bool IsPetSelected(PetType aPetType)
    {
        PetDetails lPet = pPetInfo(aPetType);
        // Selected only when SELECTED is exactly 1.
        return lPet != null && lPet.SELECTED == 1;
    }

    public int GetPetLevel(PetType aPetType)
    {
        PetDetails lPet = pPetInfo(aPetType);
        return lPet == null ? 0 : lPet.LEVEL;
    }

    public void ActivatePet(PetType aPetType, bool aIsActive)
    {
        PetDetails lPet = pPetInfo(aPetType);
        // Nothing happens for a pet that is not in the list.
        if (lPet != null)
        {
            lPet.ACTIVE = aIsActive ? 1 : 0;
        }
    }
    #endregion

    #region Wallet
    // A negative value consumes; false (and nothing changes) when there is not enough.
    public bool AddOrConsumeCoins(long aValue)
    {
        // With 100 coins, a value of -150 gives -50, so the call returns false and the wallet
        // keeps 100. A value of -100 leaves 0, which is allowed.
        long lCoins = pCoin + aValue;
        if (lCoins < 0)
        {
            return false;
        }
        // Coins go through UpdateCoins, and this method raises no event of its own.
        _UserProfile._UserWallet.UpdateCoins(lCoins);
        return true;
    }

    public bool AddOrConsumeShield(int aValue)
    {
        int lShields = pShield + aValue;
        if (lShields < 0)
        {
            return false;
        }
        // Shields are written as a one-field JSON object, such as {"SHIELDS":4}, and then
        // _ShieldUpdate is raised if it is set.
        _UserProfile._UserWallet.UpdateFields("{\"SHIELDS\":" + lShields + "}");
        if (_ShieldUpdate != null)
        {
            _ShieldUpdate();
        }
        return true;
    }

    public bool AddOrConsumePetXp(int aValue)
    {
        int lXp = pPetXp + aValue;
        if (lXp < 0)
        {
            return false;
        }
        // Pet XP and pet food are written straight into the script data, with no event.
        _UserProfile._UserScriptData._PlayerXP = lXp;
        return true;
    }

    public bool AddOrConsumePetFood(int aValue)
    {
        int lFood = pPetFood + aValue;
        if (lFood < 0)
        {
            return false;
        }
        _UserProfile._UserScriptData._PetFood = lFood;
        return true;
    }

    public void AddOrConsumeBetMultiplier(int aValue)
    {
        // Going past either end resets to 1 and never wraps to the top. With _MaxBetMultiplier at
        // 3, 3 + 1 gives 1 and 1 - 1 also gives 1. A larger step, such as 2 + 2, resets to 1 as
        // well.
        mBetMultiplier += aValue;
        if (mBetMultiplier > _MaxBetMultiplier || mBetMultiplier < 1)
        {
            mBetMultiplier = 1;
        }
    }
    #endregion
}
