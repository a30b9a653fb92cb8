/*
 * Builds and refreshes the restaurant scene for the screen the profile manager reports: the
 * player's own restaurant, an enemy under attack, a leaderboard restaurant or a raid.
 * BuildRestaurent and the Reset methods pick a theme into mTempThemeData, and every loader reads
 * it from there: background and flag sprites, per-dish levels handed to DishDetails, and extra
 * custom sprites. The class also runs the attack-mode popups, the post-upgrade sequence (level up,
 * wait for the new theme, rebuild, energy reward), the affordable-upgrade badge and a
 * rewarded-video coin flow. One instance is kept across scene loads through a static reference.
 */
using Mango;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RestaurantManager : MonoBehaviour
{
    public UiGameplay _UiGamePlay;
    public UiResaurant _UiResaurant;
    public SpriteRenderer _BG, _flag;
    public GameObject _RestaurantItems, _AttackItems, _2DUiTheme;
    public GameObject _DishPoints;
    public GameObject _ShieldAnimation, _SmokeFx, _BubbleFx;
    public Text _LoginStatusText;
    public GameObject _UserAvatar;
    public bool _IsLevelComplete;
    public int _IsUpdateSuccess = 0;
    /// <summary>
    /// Indexed by dish slot; SetDishDetails expects at least as many entries as the theme's
    /// _RestaurantDishDetail list.
    /// </summary>
    public DishDetails[] _DishDetails;
    public UpgradeManager _UpgradeManager;

    public bool _RestaurenLoaded = false;

    private static RestaurantManager sInstance;
    /// <summary>
    /// Theme currently shown. BuildRestaurent, ResetOnUpgrade and both leaderboard reset methods
    /// set it, and every loader reads it, so it must be assigned before any of them runs.
    /// BuildRestaurent leaves the previous value in place on a screen type it does not list.
    /// </summary>
    private ThemeData mTempThemeData;
    public List<Sprite> sprites_Emojis = new List<Sprite>();
    public List<Sprite> sprites_Emoji_BGs = new List<Sprite>();

    //For attack flow
    public RatSlab _PfRatSlab;
    [HideInInspector]
    public RatSlab _RatSlab;
    public RatBackJump _PfRatBackJump;
    public RatFrontAttack _PfRatFrontAttack;
    public RatShield _pfRatTrapBack, _pfRatTrapFront;
    public RatAttackPet _pfRatAttackPet;
    [HideInInspector]
    public RatBackJump _RatBackJump;
    [HideInInspector]
    public RatFrontAttack _RatFrontAttack;
    [HideInInspector]
    public RatShield _RatShieldBack, _RatShieldFront;
    public GameObject _PfRatDamage1;
    [HideInInspector]
    public GameObject _RatDamage1;
    public GameObject _PfRatDamage2;
    [HideInInspector]
    public GameObject _RatDamage2;
    public GameObject _PoofEffect;
    [HideInInspector]
    public RatAttackPet _AttackPetRat;
    public Text _PetRewardAnimText;
    public Image _PetRewardAnimBG;
    public GameObject[] _FixButtons;
    public GameObject _Badge;
    public Text _BadgeText;
    public int _SelectedEnemyIndex = -1;
    public int _SelectedEnemyUID = -1;

    /// <summary>
    /// Reset to zero at the start of every UpdateBadge, so it never carries counts from an earlier
    /// call.
    /// </summary>
    int mPossibilityCount;

    public GameObject _RedGlow;
    public Transform _AttackPetAnimation, _ShieldBellAnimation;

    public UnityEngine.UI.Button button_WatchVideo;
   
    [HideInInspector]
    public Fx_EnergyCollection eEnergyfx;

    AttackSelectionPopup mRefAttackSelectionPopup;

    public static RestaurantManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                // Lazy lookup for callers that run before Awake; if no instance exists yet this
                // returns null, and the next access searches again.
                sInstance = FindObjectOfType(typeof(RestaurantManager)) as RestaurantManager;
                if (sInstance != null)
                {
                    DontDestroyOnLoad(sInstance.gameObject);
                }
            }
            return sInstance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // The first instance to wake claims the static slot; a later one destroys its whole game
        // object, so only the first survives scene loads.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != sInstance)
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        //For attack flow
        _RatShieldBack = Instantiate(_pfRatTrapBack, _2DUiTheme.transform);
        // The shields and damage objects are made once, under the 2D theme root, and stay hidden
        // until the attack flow shows them. Both shields share this local position.
        _RatShieldBack.transform.localPosition = new Vector3(11.9f, -2.3f, 120);
        _RatShieldBack.gameObject.SetActive(false);
        _RatShieldFront = Instantiate(_pfRatTrapFront, _2DUiTheme.transform);
        _RatShieldFront.transform.localPosition = new Vector3(11.9f, -2.3f, 120);
        _RatShieldFront.gameObject.SetActive(false);

        _RatDamage1 = Instantiate(_PfRatDamage1, _2DUiTheme.transform);
        _RatDamage1.gameObject.SetActive(false);
        _RatDamage2 = Instantiate(_PfRatDamage2, _2DUiTheme.transform);
        _RatDamage2.gameObject.SetActive(false);

        _RedGlow.SetActive(false);

        _AttackPetAnimation.gameObject.SetActive(false);
        _ShieldBellAnimation.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        //For attack flow
        _RatBackJump = Instantiate(_PfRatBackJump, _UiResaurant._UiAttack.transform);
        _RatBackJump.gameObject.SetActive(false);


        // Each subscription is paired with an unsubscription in OnDisable, so handlers are not
        // added twice after a disable and re-enable.
        UpgradeManager._OnRestaurantFullyUpgraded += OnRestaurantUpgraded;
        UpgradeManager._DamageTapped += OnDamageTapped;

        // The watch-video button is shown only after the tutorial is complete.
        button_WatchVideo.gameObject.SetActive(ProfileManager.Instance._IsFTUEComplete);
        button_WatchVideo.interactable = true;
    }

    void OnDisable()
    {
        UpgradeManager._OnRestaurantFullyUpgraded -= OnRestaurantUpgraded;
        UpgradeManager._DamageTapped -= OnDamageTapped;

        Destroy(_RatBackJump.gameObject);
        button_WatchVideo.interactable = false;
    }

    public void LoadRestaurant()
    {
    }

    /// <summary>
    /// Counts dishes whose next upgrade the current coins cover. A damaged dish uses the FC cost
    /// and an intact one the UC cost. Example: 500 coins, dish at level 2 with three costs, intact,
    /// UC at index 2 of 400, so it counts. A dish at level 3 of three costs is fully upgraded and
    /// skipped.
    /// </summary>
    public void UpdateBadge()
    {
        mPossibilityCount = 0;
        long currentLCost = 0;
        long Currency = ProfileManager.Instance._UserProfile._UserWallet._Coins;
        for (int i = 0; i < ProfileManager.Instance._UserProfile._UserLoginData._DishInfo.Count; i++)
        {
            int level = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(i);
            // The level is the index of the next cost, so a level equal to the array length means
            // nothing is left to buy.
            if (level < ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[i].UpgradeCosts.Length)
            {
                if (ProfileManager.Instance._UserProfile._UserScriptData.DishDammaged(i))
                {
                    currentLCost = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[i].UpgradeCosts[level].FC;
                }
                else
                {
                    currentLCost = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[i].UpgradeCosts[level].UC;
                }
                if (Currency >= currentLCost)
                {
                    mPossibilityCount++;
                }
            }
        }

        // Zero hides the badge; any positive count is shown as its number.
        if (mPossibilityCount <= 0)
        {
            _Badge.SetActive(false);
        }
        else
        {
            _BadgeText.text = mPossibilityCount.ToString();
            _Badge.SetActive(true);
        }
    }
    /// <summary>
    /// Each stage is separated by two end-of-frame waits, so dishes, background and custom images
    /// are set up on successively later frames. The completion flag is cleared only at the end.
    /// </summary>
    IEnumerator ResetRetaurant()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < mTempThemeData._RestaurantDishDetail.Count; i++)
        {
            SetDishDetails(i);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Started and not awaited; the background sprite may arrive after the later stages.
        StartCoroutine(LoadBG());
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        InstantiateCustomImages();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        _IsLevelComplete = false;

        // Coming back from a leaderboard restaurant reopens the leaderboard popup once the rebuild
        // is done.
        if (_UiGamePlay._CameraController._PrevScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            _UiGamePlay._CameraController.ShowLeaderBoardPopup();
        }
    }

    // Sets all the level of the taken theme to the resturant..
    public void BuildRestaurent()
    {
        // The screen type picks which stored theme is shown; the loaders below all read the choice
        // through mTempThemeData.
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant)
        {
            mTempThemeData = ProfileManager.Instance._CurrThemeData;
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            mTempThemeData = ProfileManager.Instance._AttackThemeData;
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            mTempThemeData = ProfileManager.Instance._LeaderBoardThemeData;
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyRaid)
        {
            mTempThemeData = ProfileManager.Instance._RaidThemeData;
        }

        // LoadBG and LoadItems are started as coroutines and not awaited. LoadFlag and
        // InstantiateCustomImages start their own sprite loads.
        StartCoroutine(LoadBG());
        LoadFlag();
        StartCoroutine(LoadItems());
        SetSpriteTouch(true);
        InstantiateCustomImages();


        if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            // The attack selection popup is shown once and kept. The reference is cleared only by
            // a cancel result, so repeated builds refill the same popup with the selected enemy's
            // data.
            if (mRefAttackSelectionPopup == null)
            {
                mRefAttackSelectionPopup = PopupManager.Instance.ShowPopup("PfAttackSelectionPopup", string.Empty, string.Empty, ResultAttackSelectionPopup, false) as AttackSelectionPopup;
            }
            mRefAttackSelectionPopup.SetInfo(ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex]);
        }
    }

    /// <summary>
    /// On the attack screen, tapping damage closes the attack selection popup by the same path as
    /// cancel; the index is not used.
    /// </summary>
    void OnDamageTapped(int aIndex)
    {
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            ResultAttackSelectionPopup(0);
        }
    }

    /// <summary>
    /// Result codes: 0 cancel, 1 revenge, 2 attack, 3 rival; other values do nothing. Attack needs
    /// a Facebook login and shows the list only after the friend list arrives. Rival waits for the
    /// league player list.
    /// </summary>
    void ResultAttackSelectionPopup(int aResult)
    {
        if (aResult == 0)//cancel
        {
            // With no stored reference, a cancel does nothing, so a second cancel cannot hide some
            // other popup.
            if (mRefAttackSelectionPopup != null)
            {
                PopupManager.Instance.Hide(true);
                mRefAttackSelectionPopup = null;
            }
        }
        else if (aResult == 1)//revenge
        {
            AttackEnemyListPopup aPopup = PopupManager.Instance.ShowPopup("PfAttackEnemyListPopup", I2Utility.Instance.GetTermValue("TITLE_REVENGE"), string.Empty, ResultAttackEnemyListPopup, false) as AttackEnemyListPopup;
            aPopup.SetInfo(false, false, false);
        }
        else if (aResult == 2)//attack
        {
            if (FBHandler.Instance._IsLoggedIn)
            {
                GSHelper.Instance.GetFriendList(() =>
                {
                    AttackEnemyListPopup aPopup = PopupManager.Instance.ShowPopup("PfAttackEnemyListPopup", I2Utility.Instance.GetTermValue("TITLE_ATTACK"), string.Empty, ResultAttackEnemyListPopup, false) as AttackEnemyListPopup;
                    aPopup.SetInfo(true, false, false);
                });

            }
            else
            {
                FBHandler.Instance.ShowFBPopup(null);
            }
        }
        else if (aResult == 3)//rival
        {
            GSHelper.Instance.GetLeaguePlayersList(() =>
            {
                AttackEnemyListPopup aPopup = PopupManager.Instance.ShowPopup("PfAttackEnemyListPopup", I2Utility.Instance.GetTermValue("TITLE_LEAGUE"), string.Empty, ResultAttackEnemyListPopup, false) as AttackEnemyListPopup;
                aPopup.SetInfo(false, false, true);
            });
        }
    }
    void ResultConnectFBPopup(int aResult)
    {
        // Only result 0 hides the popup; other results are ignored.
        if (aResult == 0)//later
        {
            PopupManager.Instance.Hide(false);
        }
    }
    void ResultAttackEnemyListPopup(int aResult)
    {
        // Only cancel hides the list popup; other results leave it open.
        if (aResult == 0)//cancel
        {
            PopupManager.Instance.Hide(true);
        }
    }

    IEnumerator LoadBG()
    {
        // The sprite is assigned inside the callback, which may run after this coroutine has
        // finished.
        StartCoroutine(ResourceManager.Instance.GetSprite(mTempThemeData._FolderPath, mTempThemeData._BgImageUrl,
                       delegate (Sprite t)
                       {
                           _BG.sprite = t;
                       }
        ));
        // On the attack screen, waits until OnEnable has made the back-jump rat, then shows it.
        if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            yield return new WaitUntil(() => RestaurantManager.Instance._RatBackJump != null);
            _RatBackJump.gameObject.SetActive(true);
        }
    }

    void LoadFlag()
    {
        // Every theme folder is read for a sprite named "Flag".
        StartCoroutine(ResourceManager.Instance.GetSprite(mTempThemeData._FolderPath, "Flag",
                delegate (Sprite t)
                {
                    _flag.sprite = t;
                }
        ));
    }

    IEnumerator LoadItems()
    {
        // Own and leaderboard restaurants both enter this branch: top bar, items and avatar are
        // shown, and dish points are left as they were.
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant || ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {            
            UiGameplay._ShowTopBar(true);
            _RestaurantItems.SetActive(true);
            _AttackItems.SetActive(true);
            _UserAvatar.SetActive(true);

            
            for (int i = 0; i < mTempThemeData._RestaurantDishDetail.Count; i++)
            {
                SetDishDetails(i);
            }
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            UiGameplay._ShowTopBar(false);
            _RestaurantItems.SetActive(true);
            _AttackItems.SetActive(true);
            _UserAvatar.SetActive(false);
            _DishPoints.SetActive(false);
            
            for (int i = 0; i < mTempThemeData._RestaurantDishDetail.Count; i++)
            {
                SetDishDetails(i);
            }
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            UiGameplay._ShowTopBar(false);
            _RestaurantItems.SetActive(true);
            _AttackItems.SetActive(true);
            _DishPoints.SetActive(true);
            _UserAvatar.SetActive(false);

            for (int i = 0; i < mTempThemeData._RestaurantDishDetail.Count; i++)
            {
                SetDishDetails(i);
            }
        }
        // Nothing is awaited, so the whole body runs in the first step, when StartCoroutine is
        // called.
        yield break;
    }

    /// <summary>
    /// Chooses the level source by screen type, then shows or hides the dish in slot index. The
    /// player's own levels cover the own restaurant and every screen not listed, raids included.
    /// </summary>
    public void SetDishDetails(int index)
    {
        int level;
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant)
        {
            level = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(index);
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            // The leaderboard type chooses which list the selected restaurant index reads from.
            Mango.Leaderboard.LBData lbData = new Mango.Leaderboard.LBData();
            if (Mango.Leaderboard.Instance._CurrentSelectedLBType == Mango.Leaderboard.LBType.Country)
            {
                // The selected restaurant index is used as the position in the chosen leaderboard
                // list.
                lbData = Mango.Leaderboard.Instance._LBDataCountry[Mango.Leaderboard.Instance._CurrentSelectedRestoIndex];
            }
            else if (Mango.Leaderboard.Instance._CurrentSelectedLBType == Mango.Leaderboard.LBType.Global)
            {
                lbData = Mango.Leaderboard.Instance._LBDataGlobal[Mango.Leaderboard.Instance._CurrentSelectedRestoIndex];
            }
            else
            {
                lbData = Mango.Leaderboard.Instance.GetList(Mango.Leaderboard.Instance._CurrentSelectedLBType)[Mango.Leaderboard.Instance._CurrentSelectedRestoIndex];
            }
            level = lbData.DISH_LEVELS[index].LEVEL;
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            // Before the tutorial is finished every enemy dish is treated as level 1, its first
            // dish.
            if (!ProfileManager.Instance._IsFTUEComplete)
            {
                level = 1;
            }
            else
            {
                // Enemy levels come from the enemy at the selected index of the stored attack
                // data.
                level = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[index].LEVEL;
            }
        }
        else
        {
            level = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(index);
        }
        
        // Level 0 counts as unbuilt here, as in Restaurant and DishDetails: the dish sprite and its
        // effect are hidden, and SetInfo still runs so the slot gets its index and theme.
        if ((level-1) < 0)
        {
            _DishDetails[index].ShowHideFxOnDish(false);
            _DishDetails[index]._DishSpriteRendere.gameObject.SetActive(false);
            _DishDetails[index].SetInfo(index, mTempThemeData, level);
        }
        else
        {
            // The dish type is read from the player's own current theme, not mTempThemeData. Types
            // other than FOOD and DRINK get no new effect.
            if (ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[index]._DISHTYPE == DISHTYPE.FOOD)
            {
                _DishDetails[index].SetFxOnDish(_SmokeFx);
            }
            else if (ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[index]._DISHTYPE == DISHTYPE.DRINK)
            {
                _DishDetails[index].SetFxOnDish(_BubbleFx);
            }
            _DishDetails[index].SetInfo(index, mTempThemeData, level);
        }
    }

    /// <summary>
    /// A coroutine cannot start on an inactive object, so when inactive the touch flag is left
    /// unchanged. Otherwise it is set at the end of the frame.
    /// </summary>
    public void SetSpriteTouch(bool aValue)
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(Delay(aValue));
    }

    IEnumerator Delay(bool aValue)
    {
        yield return new WaitForEndOfFrame();
        GameKeys.SpriteTouchable = aValue;
    }

    /// <summary>
    /// Clearing _CurrThemeData makes ResetOnUpgrade's wait loop hold until AssignCurrentThemeData
    /// fills it again. Dish effects are hidden until the rebuild sets them.
    /// </summary>
    void OnRestaurantUpgraded()
    {
        Debug.Log("mTempThemeData OLD : " + mTempThemeData._RestaurantName);
        ProfileManager.Instance._CurrThemeData = null;
        HideAllDishFx();
    }

    void HideAllDishFx()
    {
        for (int i = 0; i < _DishDetails.Length; i++)
        {
            _DishDetails[i].ShowHideFxOnDish(false);
        }
    }

    /// <summary>
    /// Order matters: level up, assign the new theme, wait per frame until it is non-null, adopt
    /// it, log the start event, then rebuild.
    /// </summary>
    public IEnumerator ResetOnUpgrade()
    {
        yield return new WaitForEndOfFrame();

        ProfileManager.Instance.LevelUp();
        ProfileManager.Instance.AssignCurrentThemeData();

        if (ProfileManager.Instance._CurrThemeData == null)
        {
            Debug.Log("_CurrThemeData NULL");
        }
        // Polls once per frame with no time limit.
        while (ProfileManager.Instance._CurrThemeData == null)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        mTempThemeData = ProfileManager.Instance._CurrThemeData;

        Debug.Log("mTempThemeData NEW : " + mTempThemeData._RestaurantName);

        // The second argument joins level and restaurant name, e.g. level 4 and name "Cafe" give
        // "4.Cafe".
        AnalyticsCheck.Instance.LogEvent("Resturant_Start",
        ProfileManager.Instance.pLevel + "." + ProfileManager.Instance._CurrThemeData._RestaurantName,
        "",
        "", "", "", "", "", "", "", "",
        ProfileManager.Instance.pCoin.ToString(),
        ProfileManager.Instance.pSpins.ToString(),
        ProfileManager.Instance.pStar.ToString(),
        ProfileManager.Instance.pShield.ToString(),
        ProfileManager.Instance.pRank.ToString());

        StartCoroutine(ResetRetaurant());
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Returns to the player's own theme. Like ResetOnLeadeBoardRsto, it rebuilds through
    /// ResetRetaurant, which reloads dishes, background and custom images but not the flag or item
    /// visibility.
    /// </summary>
    public void ResetAfterLeadeBoardRsto()
    {
        mTempThemeData = ProfileManager.Instance._CurrThemeData;
        StartCoroutine(ResetRetaurant());
    }

    public void ResetOnLeadeBoardRsto()
    {
        // Shows the leaderboard theme with the same rebuild as ResetAfterLeadeBoardRsto.
        mTempThemeData = ProfileManager.Instance._LeaderBoardThemeData;
        StartCoroutine(ResetRetaurant());
    }

    /// <summary>
    /// Sprite objects reused across themes; this class only ever adds to it.
    /// </summary>
    List<SpriteRenderer> mListCustomImg = new List<SpriteRenderer>();
    /// <summary>
    /// The sprite objects are kept across calls: only those the theme needs beyond the ones made
    /// before are added, and those past the theme's count are hidden, since SetInfoCustomImages
    /// only indexes from zero up to the theme's count.
    /// </summary>
    void InstantiateCustomImages()
    {       
        for (int iCustomImg = mListCustomImg.Count; iCustomImg < mTempThemeData._ListRestoCustomImgaes.Count; iCustomImg++)
        {
            // Each new object starts inactive under _RestaurantItems; SetInfoCustomImages
            // activates it only once its sprite has loaded.
            SpriteRenderer aCustomImg = new GameObject("CustomImg"+ iCustomImg, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            aCustomImg.transform.parent = _RestaurantItems.transform;
            aCustomImg.gameObject.layer = 24;
            aCustomImg.gameObject.SetActive(false);
            mListCustomImg.Add(aCustomImg);
        }
        for (int iCustomImg = mTempThemeData._ListRestoCustomImgaes.Count; iCustomImg < mListCustomImg.Count; iCustomImg++)
        {
            mListCustomImg[iCustomImg].gameObject.SetActive(false);
        }

        StartCoroutine(SetInfoCustomImages());
    }

    IEnumerator SetInfoCustomImages()
    {
        // Images load one at a time, and waiting on each callback also matters because the
        // callback captures the loop variable. Advancing first would make it write to the next
        // slot. Attack and leaderboard screens take the last branch and hide every image.
        for (int iCustomImg = 0; iCustomImg < mTempThemeData._ListRestoCustomImgaes.Count; iCustomImg++)
        {
            // The own restaurant shows only images flagged to exist in the restaurant.
            if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant && mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgExistInResto)
            {
                bool isSpritLoad = false;
                StartCoroutine(ResourceManager.Instance.GetSprite(mTempThemeData._FolderPath, mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgURL,
                       delegate (Sprite s)
                       {
                           mListCustomImg[iCustomImg].sprite = s;
                           mListCustomImg[iCustomImg].transform.localPosition = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgPosition;
                           mListCustomImg[iCustomImg].transform.localScale = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgScale;
                           mListCustomImg[iCustomImg].sortingLayerName = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgLayerName;
                           mListCustomImg[iCustomImg].sortingOrder = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgLayerOrder;
                           mListCustomImg[iCustomImg].transform.gameObject.SetActive(true);
                           isSpritLoad = true;
                       }
                ));
                yield return new WaitUntil(() => isSpritLoad == true);
            }
            else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyRaid && mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgExistInRaid)
            {
                bool isSpritLoad = false;
                StartCoroutine(ResourceManager.Instance.GetSprite(ProfileManager.Instance._CurrThemeData._FolderPath, mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgURL,
                       delegate (Sprite s)
                       {
                           mListCustomImg[iCustomImg].sprite = s;
                           mListCustomImg[iCustomImg].transform.localPosition = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgPosition;
                           mListCustomImg[iCustomImg].transform.localScale = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgScale;
                           mListCustomImg[iCustomImg].sortingLayerName = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgLayerName;
                           mListCustomImg[iCustomImg].sortingOrder = mTempThemeData._ListRestoCustomImgaes[iCustomImg]._RestoCustomImgLayerOrder;
                           mListCustomImg[iCustomImg].gameObject.SetActive(true);
                           isSpritLoad = true;
                       }
                ));
                yield return new WaitUntil(() => isSpritLoad == true);
            }
            else
            {
                mListCustomImg[iCustomImg].gameObject.SetActive(false);
            }
        }
    }

    public void ToggleDishButtons(bool bEnabled)
    {
        for (int i = 0; i < _DishDetails.Length; i++)
        {
            // Enables or disables tapping on every dish slot through its collider.
            _DishDetails[i]._BoxCollider.enabled = bEnabled;
        }
    }

    /// <summary>
    /// Returns a random sprite other than sComparer. Example: list [a, b, c] with comparer b picks
    /// a or c. If every entry equals sComparer, Random.Range(0, 0) gives 0, and indexing the empty
    /// list throws ArgumentOutOfRangeException.
    /// </summary>
    public Sprite GetNextSprite(List<Sprite> list, Sprite sComparer)
    {
        List<Sprite> otherSprites = list.FindAll(x => x != sComparer);

        int randomIndex = Random.Range(0, otherSprites.Count);
        return otherSprites[randomIndex];
    }

    public void PlayAttackPetAnimation()
    {
        // Shows the attack pet animation through the singleton.
        Instance._AttackPetAnimation.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs once per subscription because it unsubscribes itself. Swipe and touch stay off until
    /// EnergyGift turns them back on.
    /// </summary>
    public void CameraMovedSuccessfullyFromMap(ProfileManager.ScreenType prevScreenType)
    {
        GameKeys.SwipeFunctionality = false;
        GameKeys.SpriteTouchable = false;
        CameraController._OnSuccessFullCameraMoved -= CameraMovedSuccessfullyFromMap;
        StartCoroutine(EnergyGift());
    }

    void CameraMovedSuccessfullyFromRestaurant(ProfileManager.ScreenType prevScreenType)
    {
        // Unsubscribes itself, then marks the level upgrade flow as finished on the leaderboard
        // UI.
        CameraController._OnSuccessFullCameraMoved -= CameraMovedSuccessfullyFromRestaurant;
        CameraController.Instance._RefUiLeaderboardMain.bLevelUpgradeInProgress = false;
    }

    /// <summary>
    /// With spins to award, the energy effect moves the camera to the slot machine and swipe and
    /// touch turn back on once it is shown; with none, they turn back on here and the level upgrade
    /// flow is over.
    /// </summary>
    public IEnumerator EnergyGift()
    {
        yield return new WaitForSeconds(0.5f);
        if(ProfileManager.Instance._UserProfile._UserScriptData._LevelRewards.Spins > 0)
        {
            bool isEnergyShown = false;
            eEnergyfx = FxManager.Instance.GetFxInstance("FxEnergy") as Fx_EnergyCollection;
            eEnergyfx.ShowEnergy(()=> 
            {
                // Subscribed before the camera move, so the handler catches this move's completion
                // and ends the upgrade flow.
                CameraController._OnSuccessFullCameraMoved += CameraMovedSuccessfullyFromRestaurant;
                CameraController.Instance.MoveCamera(ProfileManager.ScreenType.SlotMachine);
                isEnergyShown = true;
            });
            yield return new WaitUntil(() => isEnergyShown == true);
            // Swipe is held off for another 0.45 seconds after the energy is shown, then swipe and
            // touch both turn back on.
            GameKeys.SwipeFunctionality = false;
            yield return new WaitForSeconds(0.45f);
            GameKeys.SwipeFunctionality = true;
            GameKeys.SpriteTouchable = true;
        }
        else
        {
            GameKeys.SwipeFunctionality = true;
            GameKeys.SpriteTouchable = true;
            CameraController.Instance._RefUiLeaderboardMain.bLevelUpgradeInProgress = false;
        }
    }

    /// <summary>
    /// The placement name depends on the player level. The ad is shown only when the availability
    /// check returns true; otherwise nothing happens here, since IsAdAvailableResponse is empty.
    /// </summary>
    public void WatchVideoForCoins()
    {
        bool bIsAdAvailable = AdsManager.Instance.IsAdAvailable(IronSourceVideoAdsWrapper.Instance?.GetCoinPlacementName(ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel, false), true, IsAdAvailableResponse);
        
        if (bIsAdAvailable == true)
        {
            AdsManager.Instance.ShowRewardedAds(AdsResponse, IronSourceVideoAdsWrapper.Instance.GetCoinPlacementName(ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel, false), AdFailedCallback);
        }
    }

    /// <summary>
    /// Success shows a collect popup whose button grants the coins; failure shows an okay popup
    /// that only closes.
    /// </summary>
    public void AdsResponse(bool isSuccessfull)
    {
        if (isSuccessfull)
        {
            GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", "SUCCESS", "You have recieved " + IronSourceVideoAdsWrapper.Instance.iCoinReward + " coins.", PopUpSuccessResponse, true);
            aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_COLLECT"));
        }
        else
        {
            GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", "FAILED", "Something went wrong.", PopUpFailedResponse, true);
            aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
        }
    }

    void PopUpSuccessResponse(int iResult)
    {
        PopupManager.Instance.Hide(false);
        // The local wallet is updated only in the server callback, to the balance at that moment
        // plus the reward.
        GSHelper.Instance.IncreaseCoins(delegate (GameSparks.Api.Responses.LogEventResponse response) 
        {
            ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins(ProfileManager.Instance._UserProfile._UserWallet._Coins + IronSourceVideoAdsWrapper.Instance.iCoinReward);
        }, IronSourceVideoAdsWrapper.Instance.iCoinReward);

        // Two analytics events are sent: the ad watch and the currency earned, both with the
        // reward amount.
        Dictionary<string, string> adWatchParams = FireBaseAnalytics.Instance.DefaultParams();
        adWatchParams.Add("requested/served", "requested");
        adWatchParams.Add("placement_name", IronSourceVideoAdsWrapper.Instance.GetCoinPlacementName(ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel, false));
        adWatchParams.Add("currency_name", "Coins");
        adWatchParams.Add("quantity", IronSourceVideoAdsWrapper.Instance.iCoinReward.ToString());
        FireBaseAnalytics.Instance.SendEvent("ad_watch", adWatchParams);

        Dictionary<string, string> earnCurrencyParams = FireBaseAnalytics.Instance.DefaultParams();
        earnCurrencyParams.Add("currency_name", "Coins");
        earnCurrencyParams.Add("quantity", IronSourceVideoAdsWrapper.Instance.iCoinReward.ToString());
        earnCurrencyParams.Add("source_name", "Ad");
        FireBaseAnalytics.Instance.SendEvent("earn_virtual_currency", earnCurrencyParams);

        Fx_Coin aFxCoin = FxManager.Instance.GetFxInstance("FxCoin") as Fx_Coin;
        aFxCoin.ShowCoinFx(350);
    }

    void PopUpFailedResponse(int iResult)
    {
        PopupManager.Instance.Hide(false);
    }

    void IsAdAvailableResponse(int iResult)
    {
    }

    /// <summary>
    /// Logs the error, hides the top popup and shows a localized error. Its button hides every open
    /// popup.
    /// </summary>
    void AdFailedCallback(IronSourceError error)
    {
        Debug.LogError("@@@: " + error.ToString());

        PopupManager.Instance.Hide(false);

        string titleText = I2Utility.Instance.GetTermValue("TITLE_GENERAL_ERROR");
        string desText = I2Utility.Instance.GetTermValue("DES_ADS_NOT_AVAILABLE");
        GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", titleText, desText, (int result) =>
        {
            PopupManager.Instance.HideAll(false);
        }, true);
        aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
    }
}
