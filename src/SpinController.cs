/*
 * Runs the slot machine's spin economy and spin button. It shows free and extra spin counts, a
 * refill countdown and a progress bar, checks each spin against the current bet multiplier, and
 * supports holding the button to auto-spin. A press goes from OnSpinButtonDown to IsSpinAvailable
 * to OnSpinClicked, which previews the deducted count and raises _OnSpinButtonTapped. When a slot
 * cycle completes, rewards queued with AddRewardToList are shown one popup at a time, and in
 * continue mode the next spin fires once they are dismissed. Spin counts are always read live from
 * the user wallet, and running out leads to rewarded-ad popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;
using Mango;

/// <summary>
/// Once this becomes the singleton it survives scene loads. A later copy still runs Awake and its
/// setup, but it does not replace mInstance.
/// </summary>
public class SpinController : MonoBehaviour
{
    #region Instances
    /// <summary>
    /// Set only by the first Awake. Instance returns null before any Awake has run.
    /// </summary>
    static SpinController mInstance;

    //Action Events
    public static UnityAction _OnBetMultiplerChange;
    /// <summary>
    /// Raised at the end of OnSpinClicked, after the deducted counts have been previewed on screen.
    /// </summary>
    public static UnityAction _OnSpinButtonTapped;
    /// <summary>
    /// Raised after every UpdateSpinCountText redraw, including the preview redraw in
    /// OnSpinClicked.
    /// </summary>
    public static UnityAction _OnSpinValueChanged;

    //Variables
    public TextMesh _SpinTimerText;

    /// <summary>
    /// Its width is set to a fraction of mSpinBarPos, and its world x is shifted by half the
    /// missing width. With a centred pivot, this keeps the left edge fixed at -mSpinBarPos/2.
    /// </summary>
    public SpriteRenderer _SpriteRforSpinBar;
    public TextMesh _FreeSpinCountText;
    public TextMesh _ExtraSpinCountText;
    public TextMesh _SpinBetMultiplierText;
    public TextMesh _RewardCoinText;
    public UnityEngine.UI.Text _TextSpinButton;
    public GameObject _HoldSpin;
    public GameObject _ButtonSpin;
    /// <summary>
    /// Its click is hooked to OnBetMultiPlier in Awake.
    /// </summary>
    public ButtonSprite _ButtonBet;
    public GameObject _PfCoinEffect;
    /// <summary>
    /// This is never created here. OnEnable and OnDisable only hide it if it has been assigned
    /// elsewhere.
    /// </summary>
    [HideInInspector]
    public GameObject _CoinEffect;
    /// <summary>
    /// Hidden in Awake. OnBetMultiPlier shows it with a bounce and hides it when the tween
    /// completes.
    /// </summary>
    public GameObject _BetChangeEffect;

    /// <summary>
    /// Null whenever no refill countdown is running. Update uses this null check to choose between
    /// countdown text and the FULL or blank label.
    /// </summary>
    private TimeWork.TimedProperty mSpinTimer;

    #endregion

    #region PROPERTIES

    public static SpinController Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Each access reads the wallet again, so two reads inside one method can differ if the wallet
    /// changes in between.
    /// </summary>
    public int _FreeSpinCount
    {
        get
        {
            return ProfileManager.Instance._UserProfile._UserWallet._FreeSpins;
        }
    }

    public int _ExtraSpinCount
    {
        get
        {
            return ProfileManager.Instance._UserProfile._UserWallet._ExtraSpins;
        }
    }

    #endregion
    #region MONO_BEHAVIOR

    /// <summary>
    /// ProfileManager.Instance must already exist here. The recorded starting y replaces the field
    /// default, so MoveButtonUp returns the button to its real layout position.
    /// </summary>
    private void Awake()
    {
        if (null == mInstance)
        {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        _SpinBetMultiplierText.text = "Bet x" + ProfileManager.Instance.pBetMultiplier.ToString();
        mSpinButtonActualPose = _ButtonSpin.GetComponent<RectTransform>().localPosition.y;
        mSpinBtnMovePose = 20.0f;

        _ButtonBet._OnSpriteClick.AddListener(OnBetMultiPlier);
        _BetChangeEffect.SetActive(false);
    }

    /// <summary>
    /// Both handlers are attached to static events. OnDisable detaches them so a disabled
    /// controller ignores slot-cycle and wallet updates.
    /// </summary>
    private void OnEnable()
    {
        SlotSpinningHandler._OneSlotCycleCompleted += OnOneSlotCycleCompleted;
        UserWallet.OnFieldUpdation += UpdateSpinHandler;
        if (_CoinEffect != null)
        {
            _CoinEffect.SetActive(false);
        }
    }

    private void OnDisable()
    {
        SlotSpinningHandler._OneSlotCycleCompleted -= OnOneSlotCycleCompleted;
        UserWallet.OnFieldUpdation -= UpdateSpinHandler;
        if (_CoinEffect != null)
        {
            _CoinEffect.SetActive(false);
        }
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// With no timer, "FULL" shows only when free spins are at the cap and there are no extras. The
    /// text is blanked when extras exist and otherwise left unchanged. SpinDown runs every frame to
    /// detect a held button.
    /// </summary>
    private void Update()
    {
        if (mSpinTimer != null)
        {
            _SpinTimerText.text = _SpinsPerInterval + " spins in " + mSpinTimer.GetFormattedRemaningTime();
        }
        else
        {
            // With no timer, a free count below the cap and no extras match neither branch, so the
            // previous text stays.
            if (_FreeSpinCount >= _SpinMaxValue && _ExtraSpinCount == 0)
                _SpinTimerText.text = "FULL";
            else if (_ExtraSpinCount > 0)
                _SpinTimerText.text = string.Empty;
        }
        SpinDown();
    }
    #endregion
    #region PRIVATE_METHODS

    /// <summary>
    /// Replaces the inspector defaults for cap, refresh duration and spins per interval with global
    /// data, so it must run before these values are trusted. The remaining countdown is regen time
    /// minus current time; for example, 1500 - 1200 gives 300 in the profile's time units.
    /// </summary>
    void Init()
    {
        _SpinMaxValue = StaticGameData.Instance.pGlobalDataInstance._MaxSpinCount;
        _SpinRefreshDuration = StaticGameData.Instance.pGlobalDataInstance._SpinTimer;
        _SpinsPerInterval = StaticGameData.Instance.pGlobalDataInstance._SpinCountPerTime;

        if (ProfileManager.Instance._UserProfile._UserScriptData._SpinActive == 1)
        {
            Int64 aTime = ProfileManager.Instance._UserProfile._UserScriptData._SpinRegenTime;
            Int64 aCurrentTime = ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime;

            Int64 aDuration = aTime - aCurrentTime;

            // When free spins are full and extras remain, any countdown is removed. This return
            // also skips the UpdateSpinCountText call at the end.
            if (_FreeSpinCount >= _SpinMaxValue)
            {
                if (_ExtraSpinCount > 0)
                {
                    if (mSpinTimer != null)
                    {
                        DestroyTimer();
                    }
                    return;
                }
            }

            // A regen time at or before the current time starts no timer.
            if (aDuration > 0)
            {
                StartTimer(aDuration);
            }
        }
        UpdateSpinCountText(_FreeSpinCount, _ExtraSpinCount);
    }

    /// <summary>
    /// Without internet, an interruption popup of type NONE is shown and nothing else happens.
    /// Otherwise the spin is tagged with a random UID from 0 to 9999, since the int Random.Range
    /// excludes its upper bound.
    /// </summary>
    private void OnSpinClicked()
    {
        if (!InternetReachabilityVerifier.Instance.CheckForInternet())
        {
            InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
            InteruptionHandler.Instance.ShowPopup();
            return;
        }

        InteruptionHandler.Instance.type = IntreputionTYPE.SPIN;
        InteruptionHandler.UID = UnityEngine.Random.Range(0, 10000);

        // These copies are only shown on screen; the wallet is not changed here.
        int dummyFreeSpin = _FreeSpinCount;
        int dummyExtraSpin = _ExtraSpinCount;

        // The bet comes from extras only if extras alone cover it; otherwise it comes from free
        // spins. For example, with free 20, extra 3 and bet 5, the display shows 15 free and 3
        // extra.
        if (IsExtraSpinAvailable())
        {
            dummyExtraSpin = _ExtraSpinCount - ProfileManager.Instance.pBetMultiplier;
        }
        else
        {
            dummyFreeSpin = _FreeSpinCount - ProfileManager.Instance.pBetMultiplier;
        }
        UpdateSpinCountText(dummyFreeSpin, dummyExtraSpin);

        if (_OnSpinButtonTapped != null)
        {
            _OnSpinButtonTapped();
        }
    }

    /// <summary>
    /// Repeats Init's timer handling without reloading the limits or redrawing the counts.
    /// </summary>
    public void OnSpinResponse()
    {
        if (ProfileManager.Instance._UserProfile._UserScriptData._SpinActive == 1)
        {
            Int64 aTime = ProfileManager.Instance._UserProfile._UserScriptData._SpinRegenTime;
            Int64 aCurrentTime = ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime;

            Int64 aDuration = aTime - aCurrentTime;

            if (_FreeSpinCount >= _SpinMaxValue)
            {
                if (_ExtraSpinCount > 0)
                {
                    if (mSpinTimer != null)
                    {
                        DestroyTimer();
                    }
                    return;
                }
            }

            if (aDuration > 0)
            {
                StartTimer(aDuration);
            }
        }
    }

    /// <summary>
    /// Attached to UserWallet.OnFieldUpdation, so every wallet change redraws the counts.
    /// </summary>
    void UpdateSpinHandler()
    {
        UpdateSpinCountText(_FreeSpinCount, _ExtraSpinCount);
    }

    /// <summary>
    /// Counts at or above the cap display as the cap and also remove the countdown. For example, 60
    /// free with a cap of 50 shows "50/50" and a full bar. Extras appear as "+N spins" only in this
    /// branch.
    /// </summary>
    private void UpdateSpinCountText(int aFreeSpinCount, int aExtraSpinCount)
    {
        if (aFreeSpinCount >= _SpinMaxValue)
        {
            if (mSpinTimer != null)
            {
                DestroyTimer();
            }
            int spins = _SpinMaxValue;
            _FreeSpinCountText.text = spins + "/" + _SpinMaxValue;
            // Here spins equals the cap, so the width is always the full mSpinBarPos and aDiff is
            // 0.
            float aProgressSizeX = (spins * mSpinBarPos) / _SpinMaxValue;
            _SpriteRforSpinBar.size = new Vector2(aProgressSizeX, _SpriteRforSpinBar.size.y);
            float aDiff = mSpinBarPos - aProgressSizeX;
            _SpriteRforSpinBar.transform.position = new Vector3(-aDiff / 2, _SpriteRforSpinBar.transform.position.y, _SpriteRforSpinBar.transform.position.z);

            if (aExtraSpinCount > 0)
            {
                _ExtraSpinCountText.text = "+" + GameUtility.GetTextInInterantionalNumberSystem(aExtraSpinCount) + " spins";
            }
            else { _ExtraSpinCountText.text = string.Empty; }
        }
        else
        {
            _FreeSpinCountText.text = aFreeSpinCount + "/" + _SpinMaxValue;
            // Worked example: 25 free spins, a cap of 50 and a full width of 5.8 give a width of
            // 2.9. aDiff is 2.9, so the bar's x becomes -1.45.
            float aProgressSizeX = (aFreeSpinCount * mSpinBarPos) / _SpinMaxValue;
            _SpriteRforSpinBar.size = new Vector2(aProgressSizeX, _SpriteRforSpinBar.size.y);
            float aDiff = mSpinBarPos - aProgressSizeX;
            _SpriteRforSpinBar.transform.position = new Vector3(-aDiff / 2, _SpriteRforSpinBar.transform.position.y, _SpriteRforSpinBar.transform.position.z);
            _ExtraSpinCountText.text = string.Empty;
        }

        if (_OnSpinValueChanged != null)
        {
            _OnSpinValueChanged();
        }
    }

    /// <summary>
    /// Redraws the counts, then punch-scales the extras text if any extras exist, otherwise the
    /// free-spin text.
    /// </summary>
    public void UpdateSpinPunch()
    {
        UpdateSpinCountText(_FreeSpinCount, _ExtraSpinCount);
        if (_ExtraSpinCount > 0)
        {
			LeanTween.scale(_ExtraSpinCountText.gameObject, Vector3.one * 1.4f, 1.0f).setEasePunch();
        }
        else
        {
			LeanTween.scale(_FreeSpinCountText.gameObject, Vector3.one * 1.4f, 1.0f).setEasePunch();
        }
    }

    #endregion
    #region PUBLIC_METHODS

    /// <summary>
    /// Returns true if extras alone, free spins alone, or both together cover the bet. For example,
    /// bet 5 with free 3 and extra 2 passes through the combined check. Otherwise a popup is shown
    /// and false is returned, so the caller abandons the spin.
    /// </summary>
    public bool IsSpinAvailable()
    {
        if (IsExtraSpinAvailable())
        {
            return true;
        }
        if (IsFreeSpinAvailable())
        {
            return true;
        }
        if (_ExtraSpinCount + _FreeSpinCount >= ProfileManager.Instance.pBetMultiplier)
        {
            return true;
        }

        // Before the first-time flow is complete, a fixed message is shown. Afterwards, players
        // logged into Facebook get the watch-ad popup, and others get the Facebook prompt first.
        if (!ProfileManager.Instance._IsFTUEComplete)
        {
            string aTitle = I2Utility.Instance.GetTermValue("TITLE_NO_ENOUGH_SPINS");
            string aMsg = "It looks like you're all out of energy.  Log into Facebook to keep playing or come back in a few hours after your energy recharges.";
            PopupManager.Instance.ShowPopup("GenericPopup", aTitle, aMsg, ZeroSpinsAdResponse, false);
        }
        else
        {
            if(FBHandler.Instance._IsLoggedIn)
            {
                ShowNotEnoughSpinsPopUp();
            }
            else
            {
                // If the login prompt is cancelled, CancelFBLoginCallBack falls back to the
                // watch-ad popup.
                FBHandler.Instance.ShowFBPopup(CancelFBLoginCallBack);
            }
        }
        return false;
    }

    private void CancelFBLoginCallBack()
    {
        ShowNotEnoughSpinsPopUp();
    }

    private void ShowNotEnoughSpinsPopUp()
    {
        string aTitle = I2Utility.Instance.GetTermValue("TITLE_NO_ENOUGH_SPINS");
        string aMsg = I2Utility.Instance.GetTermValue("DES_NO_ENOUGH_SPINS");
        // The result is cast to GenericPopup and used straight away, so the "GenericPopup" prefab
        // must produce that type.
        GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", aTitle, aMsg, ZeroSpinsAdResponse, false) as GenericPopup;
        aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_WATCH_AD"));


    }

    /// <summary>
    /// A result of 0 closes the popup and 1 starts a rewarded ad; any other value does nothing. The
    /// ad call's availability result is ignored.
    /// </summary>
    void ZeroSpinsAdResponse(int result)
    {
        if (result == 0)
        {
            PopupManager.Instance.Hide(false);
        }
        else if (result == 1)
        {
            WatchVideoForSpins();
        }
    }

    /// <summary>
    /// True when free spins alone cover the bet; for example, free 5 with bet 5 qualifies.
    /// </summary>
    private bool IsFreeSpinAvailable()
    {
        if (_FreeSpinCount >= ProfileManager.Instance.pBetMultiplier)
        {
            return true;
        }
        return false;
    }

    private bool IsExtraSpinAvailable()
    {
        if (_ExtraSpinCount >= ProfileManager.Instance.pBetMultiplier)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any existing countdown is removed first, so at most one timer is ever registered. The value
    /// handler is attached before Init is called.
    /// </summary>
    private void StartTimer(Int64 aDuration)
    {
        if (mSpinTimer != null)
        {
            DestroyTimer();
        }

        mSpinTimer = new TimeWork.TimedProperty();
        mSpinTimer.ValueChanged += SpinTimer_ValueChanged;
        mSpinTimer.Init("K_SPIN_TIMER", aDuration, 1, false, true);
    }

    /// <summary>
    /// Only logs the requested type and amount.
    /// </summary>
    public void UseSpins(SpinType aSpinTypeToUse, int aSpins = 0)
    {
        Debug.Log("SPIN : " + aSpinTypeToUse + " - " + aSpins);
    }

    public void RewardSpins(int aSpinsToReward = 0, bool aIsReward = false)
    {
        // The spins are given through the refill timer; with none running there is nothing to raise.
        if (mSpinTimer == null)
        {
            return;
        }
        // A positive argument skips this whole block and is used as given.
        if (aSpinsToReward <= 0)
        {
            //CODE FOR APP RELAUNCH SPINS
            if (_FreeSpinCount <= _SpinMaxValue - _SpinsPerInterval)
            {
                // Stays 0 if no start time is stored under the timer's id plus "TIME", or if the
                // stored string doesn't parse.
                Int64 aStartTime = 0;
                if (ObscuredPrefs.HasKey(mSpinTimer._id + "TIME"))
                {
                    Int64.TryParse(ObscuredPrefs.GetString(mSpinTimer._id + "TIME"), out aStartTime);
                }
                Debug.Log("T1 : " + aStartTime);
                Debug.Log("T2 : " + mSpinTimer.GetStartTime());

                Int64 aCurrentTime = ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime;
                // Elapsed time since the stored start, in the same units as _SpinRefreshDuration.
                Int64 aDiff = aCurrentTime - aStartTime;
                Debug.Log("ST : " + aStartTime + "   |   CT : " + aCurrentTime + "  |  DIFF : " + aDiff);
                int aMultiple = 1;

                // If one full refresh duration has not passed, aSpinsToReward stays at 0 or at the
                // negative value passed in, which the clamp below turns into 0.
                if (aDiff > _SpinRefreshDuration)
                {
                    if (_ExtraSpinCount > 0)
                    {
                        Debug.Log("_ExtraSpinCount 1 : " + _ExtraSpinCount);
                        // Each full interval after the first adds another batch. For example, with
                        // a duration of 6000 and an elapsed time of 15000, (15000 - 6000) / 6000 =
                        // 1, plus 1 gives 2, and 2 × 5 per interval = 10 spins.
                        aMultiple = ((int)aDiff - _SpinRefreshDuration) / _SpinRefreshDuration;
                        aMultiple += 1;
                        aSpinsToReward = _SpinsPerInterval * aMultiple;
                    }
                    else
                    {
                        Debug.Log("_ExtraSpinCount 2 : " + _ExtraSpinCount);
                        // With no extras, the reward fills the gap to the cap instead of counting
                        // intervals.
                        aSpinsToReward = _SpinMaxValue - _FreeSpinCount;
                    }
                }
            }
            else
            {
                // When free spins are within one interval of the cap, the reward is exactly the
                // gap; for example, 47 of 50 gives 3.
                aSpinsToReward = _SpinMaxValue - _FreeSpinCount;
            }
        }

        if (aSpinsToReward < 0)
        {
            aSpinsToReward = 0;
        }

        Debug.Log("-> aSpinsToReward : " + aSpinsToReward + " | _SpinCount : " + _FreeSpinCount + " | CurrentValue : " + mSpinTimer.Currentvalue);
        // Over the cap, the timer is forced to its maximum, and in this branch the value handler
        // is not attached again.
        if (_FreeSpinCount > _SpinMaxValue)
        {
            mSpinTimer.ValueChanged -= SpinTimer_ValueChanged;
            SetToMax();
        }
        else
        {
            // The handler is detached while the level is raised, so a value change raised inside
            // IncreaseLevel can't reach SpinTimer_ValueChanged and destroy the timer mid-call.
            mSpinTimer.ValueChanged -= SpinTimer_ValueChanged;
            // The assignment inside the argument passes one less than the computed reward. For
            // example, 10 becomes 9, and a single spin becomes 0, which IncreaseSpinTimer ignores.
            IncreaseSpinTimer(aSpinsToReward = aSpinsToReward - 1);
            mSpinTimer.ValueChanged += SpinTimer_ValueChanged;
        }
    }

    /// <summary>
    /// Needs a live mSpinTimer. A count of zero or less returns before touching it.
    /// </summary>
    public void IncreaseSpinTimer(int aSpins)
    {
        if (aSpins <= 0) { return; }
        int distance = mSpinTimer.IncreaseLevel(aSpins);
        Debug.Log("IncreaseSpinTimer : " + aSpins + " | Increased to... " + distance);
    }

    /// <summary>
    /// Needs a live mSpinTimer; it is called from RewardSpins after that method has checked for
    /// null.
    /// </summary>
    public void SetToMax()
    {
        Debug.Log("SetToMax");
        mSpinTimer.SetMax();
    }

    /// <summary>
    /// Any positive value ends the countdown. Zero or negative values leave it running.
    /// </summary>
    void SpinTimer_ValueChanged(int aValue)
    {
        if (aValue > 0)
        {
            DestroyTimer();
        }
    }

    /// <summary>
    /// Unhooks, unregisters and clears the timer, then nulls the field so Update switches to the
    /// FULL or blank text. It does nothing when no timer exists.
    /// </summary>
    private void DestroyTimer()
    {
        if (mSpinTimer != null)
        {
            mSpinTimer.ValueChanged -= SpinTimer_ValueChanged;
            TimeWork.GlobalTimer.Instance.UnRegisterProperty(mSpinTimer);
            mSpinTimer.ClearTimerIds();
            mSpinTimer = null;
        }
    }

    /// <summary>
    /// Removes the finished timer and punches the refreshed counts. A new countdown starts only if
    /// the stored regen time is positive and still ahead of the current time. Unlike Init, it does
    /// not check _SpinActive.
    /// </summary>
    public void HandleTimerFinished()
    {
        DestroyTimer();
        UpdateSpinPunch();
        Int64 aTime = ProfileManager.Instance._UserProfile._UserScriptData._SpinRegenTime;
        if (aTime <= 0)
        {
            return;
        }
        Int64 aCurrentTime = ProfileManager.Instance._UserProfile._UserScriptData._CurrentTime;

        Int64 aDuration = aTime - aCurrentTime;

        if (aDuration > 0)
        {
            StartTimer(aDuration);
        }
    }

    /// <summary>
    /// While the reels spin, pressing the bet button only cancels continue mode and leaves the bet
    /// alone. Otherwise the multiplier is advanced by 1 through ProfileManager, and the displayed
    /// value is read back from it.
    /// </summary>
    void OnBetMultiPlier()
    {
        if (SlotSpinningHandler.Instance._IsSpining)
        {
            ResetSpinButton();
            return;
        }
        ProfileManager.Instance.AddOrConsumeBetMultiplier(1);
        _SpinBetMultiplierText.text = "Bet X" + ProfileManager.Instance.pBetMultiplier;

        _BetChangeEffect.SetActive(true);
        // Starting from zero scale lets the 0.8-second bounce grow the banner into view before the
        // completion callback hides it again.
        _BetChangeEffect.transform.localScale = Vector3.zero;
        _BetChangeEffect.GetComponentInChildren<UnityEngine.UI.Text>().text = "ALL WINS X" + ProfileManager.Instance.pBetMultiplier;
        LeanTween.scale(_BetChangeEffect, Vector3.one, 0.8f).setEaseOutBounce().setOnComplete(() =>
        {
            _BetChangeEffect.SetActive(false);
        });

        if (_OnBetMultiplerChange != null)
        {
            _OnBetMultiplerChange();
        }
    }

    #region REWARD_POPUPS

    public SpinType _SpinType;
    public RewardType _RewardType;

    void GetRewardPopup(RewardType aRewardType)
    {
        if (aRewardType == RewardType.FOOD)
        {
        }
    }

    /// <summary>
    /// The food is granted before the popup appears; the popup only displays the amount. SetInfo's
    /// callback stores the sprite in _RefRewardSprite.
    /// </summary>
    void ShowPetFoodDropPopup(int aFoodDropAmount)
    {
        ProfileManager.Instance.AddOrConsumePetFood(aFoodDropAmount);

        RewardDropPopup aPopup = PopupManager.Instance.ShowPopup("PfRewardDropPopup", I2Utility.Instance.GetTermValue("TITLE_FOOD_DROP"), aFoodDropAmount.ToString(), ResultRewardDropPopup, true) as RewardDropPopup;
        aPopup.SetInfo(aPopup._SpritePetFood, (Sprite s) =>
        {
            _RefRewardSprite = s;
        });
    }

    /// <summary>
    /// Same flow as the food popup, granting pet XP and showing the XP sprite.
    /// </summary>
    void ShowPetXpDropPopup(int aXPDropAmount)
    {
        ProfileManager.Instance.AddOrConsumePetXp(aXPDropAmount);

        RewardDropPopup aPopup = PopupManager.Instance.ShowPopup("PfRewardDropPopup", I2Utility.Instance.GetTermValue("TITLE_XP_DROP"), aXPDropAmount.ToString(), ResultRewardDropPopup, true) as RewardDropPopup;
        aPopup.SetInfo(aPopup._SpritePetXp, (Sprite s) =>
        {
            _RefRewardSprite = s;
        });
    }

    public Sprite _RefRewardSprite;

    /// <summary>
    /// Only a result of 1 advances the queue. After the drop effect finishes, swiping is
    /// re-enabled, the head entry is removed and the next popup is shown. Other results leave the
    /// queue unchanged.
    /// </summary>
    void ResultRewardDropPopup(int aResult)
    {
        if (aResult == 1)
        {
            PopupManager.Instance.Hide(true);
            Fx_FoodDrop aFx = FxManager.Instance.GetFxInstance("FxFoodDrop") as Fx_FoodDrop;
            aFx.ShowDropFx(() =>
            {
                GameKeys.SwipeFunctionality = true;
                _RewardsList.RemoveAt(0);
                _RefRewardSprite = null;
                ShowNextRewardPopup();
            });

        }
    }

    /// <summary>
    /// A first-in, first-out queue. The head at index 0 stays until its popup is confirmed, so
    /// ShowNextRewardPopup always reads index 0.
    /// </summary>
    [SerializeField]
    private List<Rewards> _RewardsList = new List<Rewards>();

    /// <summary>
    /// Unity can't start a coroutine on an inactive object, so when the object is inactive or the
    /// queue is empty, the flag is simply marked as received.
    /// </summary>
    public void ShowRewardPopups()
    {
        if (gameObject.activeSelf && _RewardsList.Count > 0)
        {
            isRewardRecieved = false;
            StartCoroutine(ShowRewardPopups_CO());
        }
        else
        {
            isRewardRecieved = true;
        }
    }

    /// <summary>
    /// Read by OnSpinButtonDown and WaitForPopupDismissal; spins are held back while it is false.
    /// </summary>
    [HideInInspector]
    public bool isRewardRecieved = true;

    /// <summary>
    /// Turns off continue mode and resets the button before the first popup, then waits 0.2 seconds
    /// so the button reset is under way first.
    /// </summary>
    IEnumerator ShowRewardPopups_CO()
    {
        _IsContinueSpin = false;
        if (OnContinueSpinStatusChanged != null)
        {
            OnContinueSpinStatusChanged(_IsContinueSpin);
        }
        ResetSpinButton();
        yield return new WaitForSeconds(0.2f);
        ShowNextRewardPopup();
    }

    void ShowNextRewardPopup()
    {
        if (_RewardsList.Count > 0)
        {
            switch (_RewardsList[0]._RewardType)
            {
                case RewardType.FOOD:
                    ShowPetFoodDropPopup(_RewardsList[0]._RewardAmount);
                    break;
                case RewardType.XP:
                    ShowPetXpDropPopup(_RewardsList[0]._RewardAmount);
                    break;
            }
        }
        else
        {
            // Runs once the queue has been emptied, which lets held-back spins proceed.
            isRewardRecieved = true;
        }
    }

    /// <summary>
    /// Only queues the reward; it is shown when ShowRewardPopups next runs after a slot cycle.
    /// </summary>
    public void AddRewardToList(RewardType aRewardType, int aRewardAmount)
    {
        Rewards aReward = new Rewards(aRewardType, aRewardAmount);
        _RewardsList.Add(aReward);
    }

    #endregion

    #region CONTINUE_SPIN

    /// <summary>
    /// A press during continue mode first cancels it, which is how the STOP label works. The method
    /// then returns if reels are spinning, rewards are pending or swiping is disabled. If no spin
    /// is available, IsSpinAvailable shows its popup and no hold tracking starts.
    /// </summary>
    public void OnSpinButtonDown()
    {
        if (_IsContinueSpin)
        {
            ResetSpinButton();
        }

        if (SlotSpinningHandler.Instance._IsSpining || !isRewardRecieved || !GameKeys.SwipeFunctionality)
        {
            return;
        }
        MoveButton(mSpinBtnMovePose);

        if (IsSpinAvailable())
        {
            OnSpinClicked();
        }
        else
        {
            return;
        }

        mSpinHoldTime = 0.0f;
        isButtonDown = true;
    }

    /// <summary>
    /// Rewards are queued first so that isRewardRecieved reflects them. In continue mode the next
    /// spin fires now, or waits for the popups, or stops when spins run out.
    /// </summary>
    void OnOneSlotCycleCompleted()
    {
        ShowRewardPopups();
        if (_IsContinueSpin)
        {
            if (!IsSpinAvailable())
            {
                ResetSpinButton();
                SlotSpinningHandler.Instance._IsSpining = false;
                mIsContinueSpinStop = false;
            }
            else
            {
                if (isRewardRecieved)
                {
                    OnSpinClicked();
                }
                else
                {
                    StartCoroutine(WaitForPopupDismissal());
                }
            }
        }
        else
        {
            // After STOP ends continue mode, the reels' spinning flag is released here, once the
            // last cycle has finished.
            if (mIsContinueSpinStop)
            {
                SlotSpinningHandler.Instance._IsSpining = false;
                mIsContinueSpinStop = false;
            }
        }
    }

    /// <summary>
    /// Polls every frame until the reward queue is empty, then fires the next continued spin.
    /// </summary>
    IEnumerator WaitForPopupDismissal()
    {
        yield return new WaitUntil(() => isRewardRecieved == true);
        OnSpinClicked();
    }

    /// <summary>
    /// Releasing before continue mode has started resets the button. Once continue mode is on, the
    /// button keeps its STOP state.
    /// </summary>
    public void OnSpinButtonUp()
    {
        isButtonDown = false;
        if (!_IsContinueSpin)
        {
            ResetSpinButton();
        }

    }

    /// <summary>
    /// Counts hold time only after the first-time flow is complete. Holding for more than 1 second,
    /// about 61 frames at 60 fps, turns on continue mode.
    /// </summary>
    void SpinDown()
    {
        if (isButtonDown && ProfileManager.Instance._IsFTUEComplete)
        {
            mSpinHoldTime += Time.deltaTime;
            if (mSpinHoldTime > 1.0f)
            {
                mSpinHoldTime = 0.0f;
                _IsContinueSpin = true;
                if (OnContinueSpinStatusChanged != null)
                {
                    OnContinueSpinStatusChanged(_IsContinueSpin);
                }
                mIsContinueSpinStop = true;
                // The original label is saved here so ResetSpinButton can restore it. Clearing
                // isButtonDown makes the switch fire once per press.
                mSpinButtonText = _TextSpinButton.text;
                _TextSpinButton.text = "STOP";
                isButtonDown = false;
                _HoldSpin.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Raises the status event even if continue mode was already off. The hold indicator is shown
    /// only after the first-time flow, and the label is restored only if one was saved.
    /// </summary>
    public void ResetSpinButton()
    {
        _IsContinueSpin = false;
        if (OnContinueSpinStatusChanged != null)
        {
            OnContinueSpinStatusChanged(_IsContinueSpin);
        }
        _HoldSpin.gameObject.SetActive(ProfileManager.Instance._IsFTUEComplete);
        if (mSpinButtonText != null)
        {
            _TextSpinButton.text = mSpinButtonText;
        }
        MoveButtonUp();

    }

    /// <summary>
    /// Raised with the new state every time continue mode is set or reset.
    /// </summary>
    public static UnityAction<bool> OnContinueSpinStatusChanged;
    public bool _IsContinueSpin = false;
    /// <summary>
    /// Set when continue mode starts. It is cleared by the next cycle end that turns spinning off.
    /// </summary>
    bool mIsContinueSpinStop = false;
    string mSpinButtonText;
    float mSpinHoldTime;
    bool isButtonDown = false;

    /// <summary>
    /// Tweens the button down over 0.1 seconds. On completion it springs back up unless the button
    /// is still held or continue mode is on.
    /// </summary>
    private void MoveButton(float aPositionY)
    {
        LeanTween.moveLocalY(_ButtonSpin, aPositionY, 0.1f).setOnComplete(() =>
          {
              if (!_IsContinueSpin && !isButtonDown)
              {
                  MoveButtonUp();
              }
          });
    }

    /// <summary>
    /// Replaced in Awake by the button's actual starting y.
    /// </summary>
    float mSpinButtonActualPose = 55;
    float mSpinBtnMovePose = 20.0f;
    private void MoveButtonUp()
    {
        LeanTween.moveLocalY(_ButtonSpin, mSpinButtonActualPose, 0.1f);
    }

    #endregion

    #region SPIN_REFRESH

    /// <summary>
    /// These three defaults apply only until Init copies the global data values. The duration uses
    /// the same time units as the profile's times.
    /// </summary>
    [HideInInspector]
    public int _SpinRefreshDuration = 6000;
    [HideInInspector]
    public int _SpinMaxValue = 50;
    [HideInInspector]
    public int _SpinsPerInterval = 5;

    /// <summary>
    /// Full bar width, in world units, when the count equals the cap.
    /// </summary>
    float mSpinBarPos = 5.8f;

    #endregion

    #region AD_HANDLING

    /// <summary>
    /// Stored callback. It is invoked once with the popup result and a success flag, then cleared.
    /// A call without a response keeps any earlier one.
    /// </summary>
    public UnityAction<int, bool> mAdResponse;
    /// <summary>
    /// Returns whether an ad was available. The ad is shown only in that case, and the popup
    /// callbacks carry the outcome.
    /// </summary>
    public bool WatchVideoForSpins(UnityAction<int, bool> response = null)
    {
        if (response != null)
        {
            mAdResponse = response;
        }
        bool result = AdsManager.Instance.IsAdAvailable(IronSourceVideoAdsWrapper.Instance?.GetSpinPlacementName(), true, IsAdAvailableResponse);
        if (result == true)
        {
            AdsManager.Instance.ShowRewardedAds(AdsResponse, IronSourceVideoAdsWrapper.Instance.GetSpinPlacementName(), AdFailedCallback);
        }
        return result;
    }

    public void AdsResponse(bool isSuccessfull)
    {
        if(isSuccessfull)
        {
            string aTitle = I2Utility.Instance.GetTermValue("TITLE_GENERAL_SUCCESS");
            // The message is built by inserting "1" into the localized ad-reward text.
            string aMessage = I2Utility.Instance.InsertValueInString(I2Utility.Instance.GetTermValue("DES_ADS_SPIN"), "1");
            GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", aTitle, aMessage, PopUpSuccessResponse, true) as GenericPopup;
            aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_COLLECT"));
        }
        else
        {
            string aTitle = I2Utility.Instance.GetTermValue("TITLE_GENERAL_FAIL");
            string aMessage = I2Utility.Instance.GetTermValue("DES_GENERAL_ERROR");
            GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", aTitle, aMessage, PopUpFailedResponse, true) as GenericPopup;
            aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
        }
    }

    /// <summary>
    /// Closes every popup and asks the server helper for iSpinReward more spins. Only in that
    /// request's callback does it set the wallet's free spins to the current count plus the reward,
    /// punch the display and send three analytics events. mAdResponse is not made to wait for that
    /// callback.
    /// </summary>
    private void PopUpSuccessResponse(int iResult)
    { 
        PopupManager.Instance.HideAll(false);
        GSHelper.Instance.IncreaseSpins((response) =>
        {
            ProfileManager.Instance._UserProfile._UserWallet.UpdateSpins(ProfileManager.Instance._UserProfile._UserWallet._FreeSpins + IronSourceVideoAdsWrapper.Instance.iSpinReward);
            Instance.UpdateSpinPunch();

            Dictionary<string, string> defaultParams = FireBaseAnalytics.Instance.DefaultParams();
            defaultParams.Add("source_name", "Ad");
            defaultParams.Add("quantity", "1");
            FireBaseAnalytics.Instance.SendEvent("earn_spin", defaultParams);

            Dictionary<string, string> adWatchParams = FireBaseAnalytics.Instance.DefaultParams();
            adWatchParams.Add("requested/served", "requested");
            adWatchParams.Add("placement_name", IronSourceVideoAdsWrapper.Instance.GetSpinPlacementName());
            adWatchParams.Add("currency_name", "Spin");
            adWatchParams.Add("quantity", IronSourceVideoAdsWrapper.Instance.iSpinReward.ToString());
            FireBaseAnalytics.Instance.SendEvent("ad_watch", adWatchParams);

            Dictionary<string, string> earnParams = FireBaseAnalytics.Instance.DefaultParams();
            earnParams.Add("currency_name", "Spin");
            earnParams.Add("quantity", IronSourceVideoAdsWrapper.Instance.iSpinReward.ToString());
            earnParams.Add("source_name", "Ad");
            FireBaseAnalytics.Instance.SendEvent("earn_virtual_currency", earnParams);


        }, IronSourceVideoAdsWrapper.Instance.iSpinReward);

        if(mAdResponse!=null)
        {
            mAdResponse.Invoke(iResult, true);
            mAdResponse = null;
        }
      
    }

    /// <summary>
    /// Closes every popup and reports failure to any stored callback, which is then cleared.
    /// </summary>
    private void PopUpFailedResponse(int iResult)
    {
        PopupManager.Instance.HideAll(false);
        if (mAdResponse != null)
        {
            mAdResponse.Invoke(iResult, false);
            mAdResponse = null;
        }
    }

    /// <summary>
    /// Hides the top popup whatever the result.
    /// </summary>
    private void IsAdAvailableResponse(int iResult)
    {
        PopupManager.Instance.Hide(false);
    }

    /// <summary>
    /// Logs the error, hides the current popup and shows an error popup whose button closes all
    /// popups.
    /// </summary>
    private void AdFailedCallback(IronSourceError error)
    {
        Debug.LogError("@@@: " + error.ToString());
        PopupManager.Instance.Hide(false);
        string aTitle = I2Utility.Instance.GetTermValue("TITLE_GENERAL_ERROR");
        string aMessage = I2Utility.Instance.GetTermValue("DES_ADS_NOT_AVAILABLE");
        GenericPopup aPopup = PopupManager.Instance.ShowPopup("GenericPopup", aTitle, aMessage, (int result) => { PopupManager.Instance.HideAll(false); }, true) as GenericPopup;
        aPopup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
    }
    #endregion

    /// <summary>
    /// Passed to UseSpins, which only logs it.
    /// </summary>
    public enum SpinType
    {
        FREE = 0,
        EXTRA = 1,
        BOTH = 2
    }

    public enum TimerStatus
    {
        NOT_INITIALIZED = 0,
        INITIALIZED = 1,
        RUNNING = 2,
        COMPLETE = 3
    }
    #endregion
}

/// <summary>
/// One queued reward entry. Being serializable lets the SerializeField list of these appear in the
/// inspector.
/// </summary>
[System.Serializable]
public class Rewards
{
    public RewardType _RewardType;
    public int _RewardAmount;

    public Rewards(RewardType aRewardType, int aAmount)
    {
        _RewardType = aRewardType;
        _RewardAmount = aAmount;
    }
}
