/*
 * Shows one selected pet's level, XP progress, reward text and activation timer, and sends feed,
 * XP and upgrade requests through GSHelper. On first opening the swipe scroll creates the pets and
 * a PetTimer is built for each configured pet. While the screen is enabled it listens for profile
 * field updates to refresh the food and XP counts. LoadPetRewardInfo sets mCurrentPet, which the
 * request and refresh methods read along with mCurrPetDetails, reloaded from ProfileManager by
 * SetCurrData. Server callbacks write the returned pet data into the user profile before
 * redrawing, so the redraw shows the new values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Mango;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiPetScreen : UIScreen
{

#region Parameters
    /// <summary>
    /// Set in Awake by casting _Parent; used only when closing, for the cloud animation and the
    /// camera move.
    /// </summary>
    private UiGameplay mRefGame;
    public Text _PetName;
    public Text _CurrentLevelText;
    public Text _RewardLabelText;
    public Text _RewardText;
    public Text _NextLevelText;
    public Text _PetLevelText;
    public Text _PetLevelProgressText;
    public Text _PetFoodText;
    public Text _PetXpText;
    public Text _PetTimerText;

    /// <summary>
    /// Timer for mCurrentPet, found by id; it stays null when no matching timer is in the list yet,
    /// so Update keeps retrying the lookup.
    /// </summary>
    private PetTimer mCurrentPetTimer;
    private PetType mCurrentPet;
    public Slider _PetLevelProgressBar;
    public GameObject _LevelBar;
    public GameObject _BottomBar;
    public GameObject _PetInfoMainPanel;
    public GameObject _PetInfoPanel;

    public UiPetSwipeScroll _RefUiPetSwipeScroll;

    public Text _LbtnUpgrade;
    public Text _LrewardIncrease;
    public Text _LUpgrade;
    public Text _LSkill;
    public Text _LActivation;
    public Text _LUpgradeInfo;
    public Text _LSkillInfo;
    public Text _LActivationInfo;

    public GameObject _PfPetRaid;
    public GameObject _PfPetAttack;
    public GameObject _PfPetShield;

    public Button _BackButton;

    /// <summary>
    /// Passed to the swipe scroll, along with its own _Index, when the screen is enabled again.
    /// </summary>
    [HideInInspector]
    public int _SelectedPetIndex;
    private int mCurrPetLevel; 

    /// <summary>
    /// Filled through the callback handed to each PetTimer; InitPetTimers checks its count to avoid
    /// building a second set.
    /// </summary>
    public List<PetTimer> mListPetTimer = new List<PetTimer>();
    private PetInfo mCurrPetInfo = new PetInfo();
    private PetDetails mCurrPetDetails = new PetDetails();
    /// <summary>
    /// Cleared when a feed effect starts and set again in that effect's completion callback, so
    /// repeated taps cannot queue more feed requests.
    /// </summary>
    bool IsFoodButtonTapable = true;
    
    /// <summary>
    /// Both builders are reused and emptied at the start of BottomBarSet before each format.
    /// </summary>
    private StringBuilder mLevelPercent = new StringBuilder();
    private StringBuilder mNextLevelPercent = new StringBuilder();

    private int lastStar; //for displaying pet star stats

#endregion

#region pet badges
    //Pet badges
    public Image _PetBadgeImage;
    /// <summary>
    /// SetPetBadgeImage uses these in order for Raid, Attack and Shield.
    /// </summary>
    public Sprite _PetBadge1;
    public Sprite _PetBadge2;
    public Sprite _PetBadge3;
#endregion

#region MonoBehaviour
    /// <summary>
    /// Registers with the parent before base.Awake, then hides the canvas and both info panels. The
    /// info panel is scaled to zero so OnPetInfoPanelOpen can tween it up to full size.
    /// </summary>
    protected override  void Awake()
    {
        Init("PET", false, true, _Parent);

        _Parent.AddScreen(this);
        base.Awake();

        // Throws InvalidCastException if the parent is not a UiGameplay.
        mRefGame = (UiGameplay)_Parent;
        _UiCanvasObject.SetActive (false);
        _PetInfoPanel.SetActive(false);
        _PetInfoMainPanel.SetActive(false);
        _PetInfoPanel.LeanScale(new Vector2(0,0),0f);
    }

    void Start()
    {
        InstantiatePets();
    }

    /// <summary>
    /// Creates the pet views, then the timers, then fills the static labels; it can run from both
    /// Start and OnEnable.
    /// </summary>
    void InstantiatePets()
    {
        _RefUiPetSwipeScroll.InstantiatePets();
        InitPetTimers();

        SetLocalizationText();
    }

    void SetLocalizationText()
    {
        _LbtnUpgrade.text = I2Utility.Instance.GetTermValue(LocalizeKey.UPGRADE.ToString());
        _LrewardIncrease.text = I2Utility.Instance.GetTermValue(LocalizeKey.PET_INCREASE_REWARD.ToString());
        _LUpgrade.text = I2Utility.Instance.GetTermValue(LocalizeKey.PET_UPGRADE.ToString());
        _LSkill.text = I2Utility.Instance.GetTermValue(LocalizeKey.PET_SKILL.ToString());
        _LActivation.text = I2Utility.Instance.GetTermValue(LocalizeKey.PET_ACTVATION.ToString());
        StringBuilder pUpgradeInfo = new StringBuilder();
        // AppendFormat puts _XpPerSpin into the term's {0} placeholder, so a value of 5 appears as
        // 5 in the text; a placeholder index above {0} would throw FormatException.
        pUpgradeInfo.AppendFormat(I2Utility.Instance.GetTermValue(LocalizeKey.PET_UPGRADE_INFO.ToString()),StaticGameData.Instance.pGlobalDataInstance._XpPerSpin);
        _LUpgradeInfo.text = pUpgradeInfo.ToString();
        _LSkillInfo.text = I2Utility.Instance.GetTermValue(LocalizeKey.PET_SKILL_INFO.ToString());
        _LActivationInfo.text = I2Utility.Instance.GetTermValue(LocalizeKey.PET_ACTVATION_INFO.ToString());
    }

    /// <summary>
    /// Hides the top bar and turns off swipe input while the screen is open; OnDisable restores
    /// both. If pets already exist it only realigns them to the selected index.
    /// </summary>
    void OnEnable()
    {
        UiGameplay._ShowTopBar(false);

        GameKeys.SwipeFunctionality = false;
        // Paired with the unsubscription in OnDisable so a closed screen stops refreshing its
        // labels.
        UserScriptData.OnFieldUpdation += OnFieldUpdate;
        
        SetPetFoodText();
        SetPetXPText();

        if (_RefUiPetSwipeScroll._ListUiPet.Count > 0)
        {
            _RefUiPetSwipeScroll.RealignPetPosition(_SelectedPetIndex, _RefUiPetSwipeScroll._Index);
        }
        else
        {
            InstantiatePets();
        }
    }

    void OnDisable()
    {
        UserScriptData.OnFieldUpdation -= OnFieldUpdate;
        _UiCanvasObject.SetActive (false);
        // The delegate is checked for null here but is called without a check in OnEnable.
        if(UiGameplay._ShowTopBar != null)  
            UiGameplay._ShowTopBar(true);

        GameKeys.SwipeFunctionality = true;
    }
    
    /// <summary>
    /// Runs each frame: an active pet with a running timer shows its remaining time in green, and
    /// any other case shows zeros.
    /// </summary>
    protected override void Update()
    {
        if(ProfileManager.Instance.IsActivePet(mCurrentPet))
        {
            if(mCurrentPetTimer == null)
            {
                // Retried every frame while null, since the timer list may be filled after the pet
                // was loaded.
                mCurrentPetTimer = GetPetTimer(mCurrentPet.ToString());
            }

            if(mCurrentPetTimer != null && mCurrentPetTimer.mTimer != null)
            {
                _PetTimerText.text = "<color=green>" + mCurrentPetTimer.GetFormattedRemainingTime() + "</color>";
            }
            else
            {
                _PetTimerText.text = "00:00:00";
            }    

        }
        else
        {
            _PetTimerText.text = "00:00:00";
        }
    }
    #endregion

    void InitPetTimers()
    {
        // OnEnable and Start both come here on the first opening; the timers are made once.
        if (mListPetTimer.Count > 0)
        {
            return;
        }
        // One timer per entry in _ListPetInfo. The first callback hands back the built timer for
        // the list, and the second reports the pet type when that timer runs out.
        for (int i = 0; i < StaticGameData.Instance._ListPetInfo.Count; i++)
        {    
            new PetTimer(StaticGameData.Instance._ListPetInfo[i],
                                        (pTimer) => 
                                        { 
                                            mListPetTimer.Add(pTimer);
                                        },
                                        (pType) =>
                                        {
                                            TimerEnded(pType);
                                        });
        }
    }

    /// <summary>
    /// Shows the expired pet as inactive in the swipe scroll; the labels are not refreshed here.
    /// </summary>
    void TimerEnded(PetType pType)
    {
        _RefUiPetSwipeScroll.PlayInactiveAnimation(pType);
    }

    public override void CloseScreen()
    {
        // The close is deferred to a coroutine so the cloud animation can play first.
        StartCoroutine(ShowSlotScreen());
    }

    private IEnumerator ShowSlotScreen()
    {
        mRefGame._RefAnimationClouds.gameObject.SetActive(true);
        // Waits the clouds' configured animation time before closing the screen and moving the
        // camera to the slot machine.
        yield return new WaitForSeconds (mRefGame._RefAnimationClouds._TimeForAnimation);

        base.CloseScreen ();
        mRefGame._CameraController.MoveCamera (ProfileManager.ScreenType.SlotMachine);
    }

    #region Pet Reward Info
    /// <summary>
    /// Entry point for showing a pet: it sets the current pet and timer, reloads its profile data,
    /// finds the pet's static info, then fills the name, level, reward, progress, bottom bar and
    /// badge.
    /// </summary>
    public void LoadPetRewardInfo(PetType aPet)
    {

        Debug.Log("LoadPetRewardInfo - " + aPet);
        mCurrentPet = aPet;

        mCurrentPetTimer = GetPetTimer(mCurrentPet.ToString());
        
        SetCurrData();

        // Linear search that stops at the first match; with no match mCurrPetInfo keeps the
        // previously loaded pet's info.
        for (int i = 0; i < StaticGameData.Instance._ListPetInfo.Count; i++)
        {    
            if(StaticGameData.Instance._ListPetInfo[i]._Type == aPet)
            {
                mCurrPetInfo = StaticGameData.Instance._ListPetInfo[i];
                break;
            }
        }
        
        _PetName.text = I2Utility.Instance.GetTermValue(mCurrPetInfo._Name);
        _CurrentLevelText.text = mCurrPetLevel.ToString();
        _RewardLabelText.text = I2Utility.Instance.GetTermValue(mCurrPetInfo._PetRewardInfo);

        // Each of these runs SetCurrData again, so they read the latest profile values.
        SetLevelProgressUI(aPet);
        BottomBarSet(aPet);
        SetPetBadgeImage(aPet);
    }    
    #endregion

    /// <summary>
    /// Reloads the cached level and details for mCurrentPet from ProfileManager; the display
    /// methods call it first so they never draw stale numbers.
    /// </summary>
    void SetCurrData()
    {
        mCurrPetLevel = ProfileManager.Instance.GetPetLevel(mCurrentPet);
        mCurrPetDetails = ProfileManager.Instance.pPetInfo(mCurrentPet);
    }
    #region Pet food & Xp
    public void SetPetFoodText()
    {
        _PetFoodText.text = ProfileManager.Instance.pPetFood.ToString();
        _PetTimerText.gameObject.LeanScale(new Vector3(1f,1f,1f),0.5f).setEasePunch();
    }

    public void SetPetXPText()
    {
        _PetXpText.text = ProfileManager.Instance.pPetXp.ToString();
    }

    public void OnPetFoodClicked()
    {
        // The store opens only when there is no food; a tap while a feed is in progress does
        // nothing.
        if(ProfileManager.Instance.pPetFood > 0 && IsFoodButtonTapable)
        {
            // The flag is reset right after ActivatePet sends its request, not when the server
            // answers.
            IsFoodButtonTapable = false;
            Generic_Fx pXpFx = FxManager.Instance.GetFxInstance("XP_Food_FX") as Generic_Fx;
            pXpFx.ShowFx(() => 
            {
                ActivatePet();
                IsFoodButtonTapable = true;
            });
        }
        else if(ProfileManager.Instance.pPetFood <= 0)
        {
            Debug.Log("<color=red>Not enough FOOD</color>");
            ShowStorePopUp();
        }
    }

    void ShowStorePopUp()
    {
        StorePopup pPopup = PopupManager.Instance.ShowPopup("PfStorePopup",
                                      I2Utility.Instance.GetTermValue(LocalizeKey.K_STORE.ToString()),
                                      "",
                                      ResultStorePopup) as StorePopup;
        pPopup.ShowList(3);
    }

    /// <summary>
    /// Only result 0 hides the popup; any other result leaves it open.
    /// </summary>
    void ResultStorePopup(int aResult)
    {
        if(aResult == 0)
        {
            PopupManager.Instance.Hide(false);
        }
    }

    /// <summary>
    /// Needs at least one XP point in the profile; otherwise the store opens. On success the
    /// server's pet data is applied and the UI is redrawn after the milk effect.
    /// </summary>
    public void OnPetXPClicked()
    {
        Debug.Log("OnPetXPClicked");
        if(ProfileManager.Instance.pPetXp > 0)
        {

            int upgradeCostLimit = 0;

            int currXP = mCurrPetDetails.PET_XP;

            // Distance to the next level, for example NEXT_XP 100 and PET_XP 40 give 60.
            upgradeCostLimit = mCurrPetDetails.NEXT_XP - currXP;
            
            Debug.Log("upgradeCostLimit : " +upgradeCostLimit);

            GSHelper.Instance.UpdatePetXp(mCurrentPet.ToString().ToUpperInvariant(),
            (response) => 
            {
               if(response.HasErrors)
               {
                  Debug.Log(response.Errors.JSON);
               }
               else
               {
                  // Only the first entry of the returned list is applied to the profile.
                  List<GSData> pPetData = response.ScriptData.GetGSDataList("UPGRADE_XP_RETURN");
                  ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(pPetData[0].JSON);

                  Generic_Fx pXpFx = FxManager.Instance.GetFxInstance("XP_Milk_FX") as Generic_Fx;
                  // The bar, XP count and upgrade button refresh only once the effect's callback
                  // runs.
                  pXpFx.ShowFx(() => 
                  {
                            SetLevelProgressUI(mCurrentPet);
                            SetPetXPText();
                            SetPetUpgradeButton();
                  });
                  
               }
            }
            );
        }
        else
        {
            Debug.Log("<color=red>Not enough XP</color>");
            ShowStorePopUp();
        }
    }
    #endregion
    #region Pet upgrade
    /// <summary>
    /// Shows the upgrade button when the pet has some XP and has reached NEXT_XP: 100/100 shows it,
    /// 40/100 or 0/0 hides it.
    /// </summary>
    public void SetPetUpgradeButton()
    {
        int currXP = mCurrPetDetails.PET_XP;
        if(currXP > 0 && currXP >= mCurrPetDetails.NEXT_XP)
        {
            _LbtnUpgrade.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            _LbtnUpgrade.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Checks locally that XP has reached NEXT_XP before sending the upgrade request; a failed
    /// check only logs.
    /// </summary>
    public void OnPetUpgradeClicked()
    {
        int currXP = mCurrPetDetails.PET_XP;

        Debug.Log("Upgrade Cost : " + mCurrPetDetails.NEXT_XP + " | XP : " + currXP);
        // Taken before the request because the refresh in the callback replaces mCurrPetDetails
        // with post-upgrade values, and the star effects and analytics need the stars this upgrade
        // grants.
        lastStar = mCurrPetDetails.NEXT_STAR;
        if(currXP >= mCurrPetDetails.NEXT_XP)
        {
            Debug.Log("<color=green>OnPetUpgradeClicked : UPGRADE</color>");

            GSHelper.Instance.UpgradePet(mCurrentPet.ToString().ToUpperInvariant(),
            (response) => 
            {
               if(response.HasErrors)
               {
                  Debug.Log(response.Errors.JSON);
               }
               else
               {
                    _RefUiPetSwipeScroll.PlayUpgradeAnimation(mCurrentPet);

                    GSData pCurrPetData = response.ScriptData.GetGSData("PET_DATA");

                    List<GSData> starData = response.ScriptData.GetGSDataList("StarsDetails");

                    // Star data, when present, is written to both the wallet and the pet data;
                    // PET_DATA is applied afterwards, so its values are the last written.
                    if(starData != null)
                    {
                        ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(starData[0].JSON,false);
                        ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(starData[0].JSON);
                    }
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(pCurrPetData.JSON);

                    // LoadPetRewardInfo runs BottomBarSet and SetLevelProgressUI again, so these
                    // two are drawn twice.
                    BottomBarSet(mCurrentPet);
                    SetLevelProgressUI(mCurrentPet);
                    LoadPetRewardInfo(mCurrentPet);
                    SetPetXPText();
                    SetPetUpgradeButton();
                    Fx_PetUpgrade pUpgrade = FxManager.Instance.GetFxInstance("FxPetUpgrade") as Fx_PetUpgrade;
                    StartCoroutine(pUpgrade.ShowFx(1f));
                    
                    // Plays lastStar star effects, one per second.
                    StartCoroutine(ShowStarFx());

                    Dictionary<string, string> param = FireBaseAnalytics.Instance.DefaultParams();
                    param.Add("source_name","Pet_Upgrade");
                    // The quantity is the star count captured before the request, sent as a
                    // string.
                    param.Add("quantity",""+lastStar);
                    FireBaseAnalytics.Instance.SendEvent("earn_stars",param);
               }
            }
            );
        }
        else
        {
            Debug.Log("<color=red>OnPetUpgradeClicked : CANT UPGRADE. UPGRADE PET XP TO MAX...</color>");
        }
    }

    /// <summary>
    /// Spawns one star effect per second at the local origin, scaled by 100; lastStar 3 gives
    /// effects at 0, 1 and 2 seconds, and 0 or less gives none.
    /// </summary>
    IEnumerator ShowStarFx()
    {
        Fx_Star pStarEffect  = null;

        for (int i = 0; i < lastStar ; i++)
        {
            pStarEffect =FxManager.Instance.GetFxInstance("FxStar") as Fx_Star ;
            pStarEffect.transform.localPosition = new Vector3(0f,0f,0f);
            pStarEffect.transform.localScale = Vector3.one * 100;
            pStarEffect.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion
    #region Pet Level

    /// <summary>
    /// Shows XP as "current/next" and the level number, and sets the bar to the XP ratio on a 0 to
    /// 1 range.
    /// </summary>
    private void SetLevelProgressUI(PetType aPet)
    {
        SetCurrData();
        
        _PetLevelProgressText.text = mCurrPetDetails.PET_XP + "/" + mCurrPetDetails.NEXT_XP;
        _PetLevelText.text = mCurrPetDetails.LEVEL.ToString();
        _PetLevelProgressBar.minValue = 0f;
        _PetLevelProgressBar.maxValue = 1f;

        if(_PetLevelProgressBar.value < 0f)
        {
            _PetLevelProgressBar.value = 0f;
        }

        // For example 30 of 120 XP gives 0.25.
        float barValue = GetLevelBar(mCurrPetDetails.PET_XP,mCurrPetDetails.NEXT_XP);

        // Only a rise is tweened, over one second; an equal or lower value is set directly and the
        // level text gets a punch instead.
        if(_PetLevelProgressBar.value < barValue)
        {
            // UpdateBar writes each tween step into the slider, and OnBarComplete then punches the
            // level text.
            LeanTween.value(_PetLevelProgressBar.value,GetLevelBar(mCurrPetDetails.PET_XP,mCurrPetDetails.NEXT_XP),1f)
                    .setOnUpdate( UpdateBar )
                    .setOnComplete( OnBarComplete );
        }
        else
        {
            _PetLevelProgressBar.value = GetLevelBar(mCurrPetDetails.PET_XP,mCurrPetDetails.NEXT_XP);
            _PetLevelText.gameObject.LeanScale(new Vector3(1.5f,1.5f,1f),0.3f).setEasePunch().setOnComplete(OnBarComplete);
        }

    }
    void UpdateBar(float aValue)
    {
        _PetLevelProgressBar.value = aValue;
    }

    void OnBarComplete()
    {
        // Punches the level text back to normal scale after either path of SetLevelProgressUI.
        _PetLevelText.gameObject.LeanScale(new Vector3(1f,1f,1f),0.3f).setEasePunch();
    }

    /// <summary>
    /// Formats the current and next reward into the pet's localized templates and adds the next
    /// star count, so NEXT_STAR 2 ends the next-level text with " + 2". It uses mCurrPetInfo, which
    /// LoadPetRewardInfo sets.
    /// </summary>
    private void BottomBarSet(PetType aPet)
    {
        SetCurrData();
            if(mLevelPercent.Length > 0)
                mLevelPercent.Remove(0,mLevelPercent.Length);
            if(mNextLevelPercent.Length > 0)
                mNextLevelPercent.Remove(0,mNextLevelPercent.Length);
            
            mLevelPercent.AppendFormat(I2Utility.Instance.GetTermValue(mCurrPetInfo._PetLevelPercentInfo),mCurrPetDetails.REWARD);
            mNextLevelPercent.AppendFormat(I2Utility.Instance.GetTermValue(mCurrPetInfo._PeTNextLevelPercentInfo),mCurrPetDetails.NEXT_REWARD);
            _RewardText.text = mLevelPercent.ToString();
            _NextLevelText.text = mNextLevelPercent.ToString() + " + " + mCurrPetDetails.NEXT_STAR;
    }

    /// <summary>
    /// Any other pet type leaves the badge sprite unchanged.
    /// </summary>
    private void SetPetBadgeImage(PetType aPet)
    {
        if(aPet == PetType.Raid)
        {
            _PetBadgeImage.sprite = _PetBadge1;
        }
        else if(aPet == PetType.Attack)
        {
            _PetBadgeImage.sprite = _PetBadge2;
        }
        else if(aPet == PetType.Shield)
        {
            _PetBadgeImage.sprite = _PetBadge3;
        }
    }
    #endregion

    /// <summary>
    /// Float division: with NEXT_XP 0 the result is Infinity, or NaN if the XP is also 0.
    /// </summary>
    private float GetLevelBar(float aCurrentLevelXP, float aNextLevelXP)
    {
        return aCurrentLevelXP / aNextLevelXP ;
    }

    /// <summary>
    /// Asks the server to activate the current pet. On success it marks the pet active locally,
    /// applies the returned data, redraws the labels and starts the countdown.
    /// </summary>
    public void ActivatePet()
    {
        GSHelper.Instance.ActivatePet(mCurrentPet.ToString().ToUpperInvariant(),
           (response) => 
           {
               if(response.HasErrors)
               {
                   Debug.Log(response.Errors.JSON);
               }
               else
               {
                    _RefUiPetSwipeScroll.PlayFeedAnimation(mCurrentPet);

                    ProfileManager.Instance.ActivatePet(mCurrentPet,true);

                    List<GSData> pPetData = response.ScriptData.GetGSDataList("ACTIVATE_PET_RETURN");
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(pPetData[0].JSON);

                    SetLevelProgressUI(mCurrentPet);
                    LoadPetRewardInfo(mCurrentPet);
                    SetPetXPText();
                    SetPetFoodText();
                    SetPetUpgradeButton();
                    
                    //start pet timer
                    if (ProfileManager.Instance.IsActivePet(mCurrentPet) && mCurrentPetTimer != null)
                    {
                        long expTime = ProfileManager.Instance.pPetInfo(mCurrentPet).DEACTIVE_TIME;
                        long currTime = ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime;

                        
                        // The deactivation time minus the current profile time, for example 1000
                        // minus 400 gives 600, is passed to StartTimer as the seconds left.
                        long secsLeft = expTime - currTime;
                        mCurrentPetTimer.StartTimer(secsLeft);
                        Debug.Log("<color=green>Activating Pet : <b>" + mCurrentPet + "</b> for <b>" + secsLeft + " secs</b>...</color>");
                    }
                    
                    BottomBarSet(mCurrentPet);
               }
           }
        );   
    }

    /// <summary>
    /// Matches timers by an ordinal, case-sensitive comparison with "K_TIMER_" plus the pet name,
    /// so Raid looks for "K_TIMER_Raid"; it returns null when none matches.
    /// </summary>
    private PetTimer GetPetTimer(string aPet)
    {
        for (int i = 0; i < mListPetTimer.Count; i++)
        {
            if(string.CompareOrdinal("K_TIMER_" + aPet, mListPetTimer[i].pTimerId) == 0)
            {
                return mListPetTimer[i];
            }
        }

        return null;
    }

    #region PetInfo
    /// <summary>
    /// The popup receives this screen through SetInfo.
    /// </summary>
    public void OpenMyPetInfoPopup()
    {
        MyPetInfoPopup pPopup = PopupManager.Instance.ShowPopup("PfMyPetInfoPopup",
                                                        I2Utility.Instance.GetTermValue(LocalizeKey.P_MYPET_INFO_TITLE.ToString()),
                                                        "",
                                                        ResultMyPetInfoPopup,
                                                        true) as MyPetInfoPopup;

        pPopup.SetInfo(this);
    }

    void ResultMyPetInfoPopup(int aResult)
    {
        if(aResult == 0)
        {
            PopupManager.Instance.Hide(false);
        }
    }

    /// <summary>
    /// The panel is activated at the zero scale left by Awake or a close and grows to full size
    /// over 0.2 seconds.
    /// </summary>
    public void OnPetInfoPanelOpen()
    {
        _PetInfoMainPanel.SetActive(true);

        _PetInfoPanel.SetActive(true);
        _PetInfoPanel.LeanScale(new Vector2(1,1),0.2f);
    }

    /// <summary>
    /// Both panels are deactivated right away, and then the shrink tween is started on the panel.
    /// </summary>
    public void OnPetInfoPanelClose()
    {
        _PetInfoPanel.SetActive(false);
        _PetInfoMainPanel.SetActive(false);
        _PetInfoPanel.LeanScale(new Vector2(0,0),0.2f).setOnComplete(() => 
        {
        });
    }
    #endregion
    /// <summary>
    /// Handler for profile field updates, added in OnEnable; it refreshes only the food and XP
    /// counts.
    /// </summary>
    public void OnFieldUpdate()
    {
        SetPetFoodText();
        SetPetXPText();
    }
}
