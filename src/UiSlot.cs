/*
 * Runs the slot-machine screen: it wires itself to spin, reel-stop, bet-multiplier, raid-detail
 * and camera events while enabled, skins the machine from a theme atlas, and keeps the raid-target
 * panel current. When the reels stop, OnSlotStopped turns the payout into a coin, shield, energy,
 * attack or raid effect, showing a tutorial popup first while the FTUE is incomplete. Coin, energy
 * and shield effects turn swiping off and turn it back on in their completion callbacks, which
 * also raise the slot-cycle-completed event. Raid details that come from the server wait until
 * mIsSlotStoped is true and waitTimeToSetRaider has passed: SpinSlot clears that flag, and
 * OnSlotStopped and SetSlotUI set it. Spin events also recheck whether the watch-ad-for-spins
 * button is shown.
 */
using Mango;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;

public class UiSlot : UIScreen
{
    /// <summary>
    /// The parent screen cast to UiGameplay in Awake; it supplies the cloud transition and the
    /// camera controller used for every screen change.
    /// </summary>
    private UiGameplay mRefGame;

    public GameObject _ButtonSpin;

    public Button _DailySpinButton;
    public Button _AddSpinButton;

    public SpriteRenderer _Bg;
    public SpriteRenderer _SlotBgLeft;
    public SpriteRenderer _SlotBgRight;
    public SpriteRenderer _SlotHeaderLeft;
    public SpriteRenderer _SlotHeaderRight;
    public Image _spinButton_01;
    public Image _spinButton_02;
    public Image _spinButton_03;


    public GameObject _SlotItemsPanel;
    public GameObject _CameraSlotItems;

    private List<SpriteRenderer> mListCustomImg = new List<SpriteRenderer>();

    public Transform _TransformButtonPet;



    public GameObject _RaidPanel;
    public TMPro.TextMeshPro _TextEnemyRaidName;
    public TMPro.TextMeshPro _TextEnemyRaidCoinCount;
    public Transform _BetOnRaid;
    public SpriteRenderer _ImageEnemyRaidFace;

    private ThemeData mUserThemeData;
    /// <summary>
    /// Seconds to wait after the reels stop before the raid panel refreshes: 4.5 after SetSlotUI, 0
    /// after any non-raid payout.
    /// </summary>
    private float waitTimeToSetRaider;

    /// <summary>
    /// Static, so it outlives this component; it is read and cleared here only when the camera
    /// comes back from the raid screen.
    /// </summary>
    public static bool _SpinHadCard = false;
    /// <summary>
    /// Static, so a server update that is still pending when the screen is disabled is handled on
    /// the next enable, because SetSlotUI passes it to BotRaidDetailsUpdate. Set when a deferred
    /// refresh is queued and cleared once that refresh runs.
    /// </summary>
    private static bool isUpdatedByServer = false;
    /// <summary>
    /// Gate for UpdateRaidUIAfterSlotStopeed. It is false while the reels spin and true once a
    /// result is shown or the screen is set up.
    /// </summary>
    private bool mIsSlotStoped = false;

    /// <summary>
    /// Fills any unset inspector references first: the first camera in Camera.allCameras and the
    /// scene's SlotSpinningHandler object. Init and AddScreen run before base.Awake. The cast to
    /// UiGameplay throws if _Parent is some other screen type.
    /// </summary>
    protected override void Awake()
    {
        if (_Parent == null)
        {
            _Parent = GetComponentInParent<UiGameplay>();
        }
        if (_CameraSlotItems == null)
        {
            _CameraSlotItems = Camera.allCameras[0].gameObject;
        }
        if (_SlotItemsPanel == null)
        {
            _SlotItemsPanel = FindObjectOfType<SlotSpinningHandler>().gameObject;
        }
        Init(UI_Screens.SLOTMACHINE.ToString(), false, true, _Parent);
        _Parent.AddScreen(this);
        base.Awake();


        mRefGame = (UiGameplay)_Parent;
    }

    /// <summary>
    /// Subscribes first, then calls SetSlotUI and OnBetMultiplerChange so the panel matches the
    /// current theme and bet before any event arrives. The spin-tap event gets two handlers: one
    /// rechecks the ad button, the other clears mIsSlotStoped.
    /// </summary>
    private void OnEnable()
    {
        SpinController._OnSpinButtonTapped += OnSpinButtonClicked;
        SpinController._OnSpinValueChanged += OnSpinValueChanged;

        _SlotItemsPanel.SetActive(true);


        if (UiGameplay._ShowTopBar != null)
            UiGameplay._ShowTopBar(true);

        SpinController._OnSpinButtonTapped += SpinSlot;
        SlotSpinningHandler._OnslotStopped += OnSlotStopped;

        SetSlotUI();


        OnBetMultiplerChange();

        UserScriptData._BotRaidDetailsUpdate += BotRaidDetailsUpdate;
        SpinController._OnBetMultiplerChange += OnBetMultiplerChange;

        CameraController._OnSuccessFullCameraMoved += OnCameraMovedToSlot;
        ShouldShowAdsButton();
    }

    /// <summary>
    /// Removes every handler OnEnable added, so a disabled screen gets no events. The null check
    /// covers a panel that is already destroyed. The ad button is hidden here and recomputed on the
    /// next enable.
    /// </summary>
    private void OnDisable()
    {
        SpinController._OnSpinButtonTapped -= OnSpinButtonClicked;
        SpinController._OnSpinValueChanged -= OnSpinValueChanged;

        if (_SlotItemsPanel != null)
        {
            _SlotItemsPanel.SetActive(false);
        }
        _UiCanvasObject.SetActive(false);

        SpinController._OnSpinButtonTapped -= SpinSlot;
        SlotSpinningHandler._OnslotStopped -= OnSlotStopped;
        UserScriptData._BotRaidDetailsUpdate -= BotRaidDetailsUpdate;

        SpinController._OnBetMultiplerChange -= OnBetMultiplerChange;

        CameraController._OnSuccessFullCameraMoved -= OnCameraMovedToSlot;

        _AddSpinButton.gameObject.SetActive(false);
    }

    private void OnSpinButtonClicked()
    {
        ShouldShowAdsButton();
    }

    private void OnSpinValueChanged()
    {
        ShouldShowAdsButton();
    }

    static UnityAction wd;
    static UnityAction we;
    static UnityAction wf;
    public override void CloseScreen()
    {

        base.CloseScreen();
    }

    /// <summary>
    /// Sets the screen type before the camera move, and builds the restaurant only if its manager
    /// exists.
    /// </summary>
    public void RestaurantScreen()
    {
        ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.UserRestaurant;
        if (RestaurantManager.Instance != null)
            RestaurantManager.Instance.BuildRestaurent();
        mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.UserRestaurant);
    }
    /// <summary>
    /// Blocked while the reels spin or before the last reward arrives; in that case only the spin
    /// button is reset.
    /// </summary>
    public void OnPetScreen()
    {
        if (SlotSpinningHandler.Instance._IsSpining || !SpinController.Instance.isRewardRecieved)
        {
            SpinController.Instance.ResetSpinButton();
            return;
        }

        Debug.Log("Pet Click");
        GameKeys.SwipeFunctionality = false;
        StartCoroutine(ShowPetScreen());
    }

    /// <summary>
    /// Waits the full cloud-animation time so the camera moves only after the transition has
    /// covered the view.
    /// </summary>
    IEnumerator ShowPetScreen()
    {
        mRefGame._RefAnimationClouds.gameObject.SetActive(true);

        yield return new WaitForSeconds(mRefGame._RefAnimationClouds._TimeForAnimation);

        mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.PetScreen);
    }

    /// <summary>
    /// Blocks swipes and sprite touches. The attack effect's completion starts ShowAttackScreen,
    /// which turns sprite touches back on after the camera move. Swiping stays off here.
    /// </summary>
    public void AttackScreen()
    {
        SlotSpinningHandler.Instance.SetRewardCoinText("SWAP!");
        GameKeys.SwipeFunctionality = false;
        GameKeys.SpriteTouchable = false;
        MasterAudioHelper.PlaySound("Attack_rat", 1);
        Fx_Attack mRefFxAttack = (Fx_Attack)FxManager.Instance.GetFxInstance(FxKeys.FxAttack.ToString());
        mRefFxAttack.ShowAttackFx(() => { StartCoroutine(ShowAttackScreen()); });
    }

    public IEnumerator ShowAttackScreen()
    {
        mRefGame._RefAnimationClouds.gameObject.SetActive(true);

        yield return new WaitForSeconds(mRefGame._RefAnimationClouds._TimeForAnimation);

        mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.EnemyAttack);
        GameKeys.SpriteTouchable = true;
    }

    public void RaidScreen()
    {
        SlotSpinningHandler.Instance.SetRewardCoinText("ADVANTAGE");
        GameKeys.SwipeFunctionality = false;
        GameKeys.SpriteTouchable = false;
        MasterAudioHelper.PlaySound("Raid opportunity", 1);
        Fx_Raid mRefFxRaid = (Fx_Raid)FxManager.Instance.GetFxInstance(FxKeys.FxRaid.ToString());
        mRefFxRaid.ShowRaidFx(() => { StartCoroutine(ShowRaidScreen()); });
    }

    /// <summary>
    /// Same sequence as ShowAttackScreen with a transition sound added. Swiping is turned off again
    /// in case this is entered directly.
    /// </summary>
    public IEnumerator ShowRaidScreen()
    {
        GameKeys.SwipeFunctionality = false;
        mRefGame._RefAnimationClouds.gameObject.SetActive(true);
        MasterAudioHelper.PlaySound("Transition to Raid screen", 1);

        yield return new WaitForSeconds(mRefGame._RefAnimationClouds._TimeForAnimation);

        mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.EnemyRaid);
        GameKeys.SpriteTouchable = true;
    }
    /// <summary>
    /// After the spin guard, it moves only when the current screen type is SlotMachine. Otherwise
    /// it does nothing.
    /// </summary>
    public void CardScreen()
    {
        if (SlotSpinningHandler.Instance._IsSpining || !SpinController.Instance.isRewardRecieved)
        {
            SpinController.Instance.ResetSpinButton();
            return;
        }

        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine)
        {
            mRefGame._RefAnimationClouds.gameObject.SetActive(true);
            _UiCanvasObject.SetActive(false);
            mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.CardScreen);
        }
    }

    /// <summary>
    /// Shows the clouds now and calls ShowDailyBonusScreen by name once the cloud-animation time
    /// has passed. nameof keeps the invoked string in step with the method name.
    /// </summary>
    public void MoveToDailySpinScreen()
    {
        if (SlotSpinningHandler.Instance._IsSpining || !SpinController.Instance.isRewardRecieved)
        {
            SpinController.Instance.ResetSpinButton();
            return;
        }

        mRefGame._RefAnimationClouds.gameObject.SetActive(true);
        Invoke(nameof(ShowDailyBonusScreen), mRefGame._RefAnimationClouds._TimeForAnimation);
    }


    private void ShowDailyBonusScreen()
    {
        _UiCanvasObject.SetActive(false);
        mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.DailyBonus);
    }

    /// <summary>
    /// Spins gained = current spins − spins before the spin + bet multiplier. For example, 12 − 10
    /// + 3 gives "+ 5 SPINS". The effect's completion raises the cycle event, turns swiping back
    /// on, refreshes the spin punch and then runs aCallBack. Analytics are sent at once, not after
    /// the effect, and read _BotRaidDetails[0], so that list must not be empty.
    /// </summary>
    public void ShowEnergy(UnityAction aCallBack = null)
    {
        int lSpinCount = ProfileManager.Instance.pSpins - SlotSpinningHandler.Instance._PrevSpinAmount;
        lSpinCount += ProfileManager.Instance.pBetMultiplier;

        GameKeys.SwipeFunctionality = false;
        SlotSpinningHandler.Instance.SetRewardCoinText("+ " + lSpinCount + " SPINS");
        MasterAudioHelper.PlaySound("Energy_Addition", 1);
        Fx_Energy mEnergyFx = (Fx_Energy)FxManager.Instance.GetFxInstance(FxKeys.FxEnergySlot.ToString());
        mEnergyFx.ShowEnergyFx(() =>
        {
            if (SlotSpinningHandler._OneSlotCycleCompleted != null)
            {
                SlotSpinningHandler._OneSlotCycleCompleted();
            }

            GameKeys.SwipeFunctionality = true;
            SpinController.Instance.UpdateSpinPunch();
            if (aCallBack != null)
            {
                aCallBack();
            }

        });

        Dictionary<string, string> parameters = FireBaseAnalytics.Instance.DefaultParams();
        parameters.Add("outcome_combination", SlotSpinningHandler.Instance._PrevSlotOutput);
        parameters.Add("bet_multiplier", ProfileManager.Instance.pBetMultiplier.ToString());
        parameters.Add("earning", lSpinCount + string.Empty);
        parameters.Add("chef_star_name", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME);
        parameters.Add("chef_star_balance", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT.ToString());
        parameters.Add("type", "source");
        FireBaseAnalytics.Instance.SendEvent("spin_slot", parameters);

        Dictionary<string, string> earnParameters = FireBaseAnalytics.Instance.DefaultParams();
        earnParameters.Add("slot", lSpinCount + string.Empty);
        FireBaseAnalytics.Instance.SendEvent("earn_alarms", earnParameters);
    }

    /// <summary>
    /// The label uses the singular only for multiplier 1 or less: 1 gives "1 ALARM" and 3 gives "3
    /// ALARMS". The analytics earning always uses the plural form. The follow-up work runs in
    /// InvokeSheildUpdateCallBack after the effect ends.
    /// </summary>
    private void ShowSheild(UnityAction aCallBack = null)
    {
        if (ProfileManager.Instance.pBetMultiplier > 1)
        {
            SlotSpinningHandler.Instance.SetRewardCoinText(ProfileManager.Instance.pBetMultiplier + " ALARMS");
        }
        else
        {
            SlotSpinningHandler.Instance.SetRewardCoinText(ProfileManager.Instance.pBetMultiplier + " ALARM");
        }


        GameKeys.SwipeFunctionality = false;
        Fx_Sheild mRefFxSheild = (Fx_Sheild)FxManager.Instance.GetFxInstance(FxKeys.FxSheild.ToString());
        MasterAudioHelper.PlaySound("Shield_addition", 1);
        mRefFxSheild.ShowSheildFx(() => { StartCoroutine(InvokeSheildUpdateCallBack(aCallBack)); });

        Dictionary<string, string> parameters = FireBaseAnalytics.Instance.DefaultParams();
        parameters.Add("outcome_combination", SlotSpinningHandler.Instance._PrevSlotOutput);
        parameters.Add("earning", ProfileManager.Instance.pBetMultiplier + " ALARMS");
        parameters.Add("chef_star_name", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME);
        parameters.Add("chef_star_balance", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT.ToString());
        parameters.Add("type", "source");
        FireBaseAnalytics.Instance.SendEvent("spin_slot", parameters);

        Dictionary<string, string> earnParameters = FireBaseAnalytics.Instance.DefaultParams();
        earnParameters.Add("slot", ProfileManager.Instance.pBetMultiplier + " ALARMS");
        FireBaseAnalytics.Instance.SendEvent("earn_alarms", earnParameters);
    }


    /// <summary>
    /// rewardShield = current shields − shields before the spin. For example, with 3 before and 4
    /// now, the result is 1; since the previous amount is at least 3, the spin punch is refreshed.
    /// After a fixed 1-second wait it raises the cycle event, turns swiping back on and runs the
    /// callback.
    /// </summary>
    private IEnumerator InvokeSheildUpdateCallBack(UnityAction action = null)
    {
        int rewardShield = ProfileManager.Instance._UserProfile._UserWallet._Shields - SlotSpinningHandler.Instance._PrevShieldAmount;

        if (SlotSpinningHandler.Instance._PrevShieldAmount >= 3 && rewardShield > 0)
        {
            SpinController.Instance.UpdateSpinPunch();
        }

        yield return new WaitForSeconds(1);
        if (SlotSpinningHandler._OneSlotCycleCompleted != null)
        {
            SlotSpinningHandler._OneSlotCycleCompleted();
        }

        GameKeys.SwipeFunctionality = true;

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Acts only on a return from the raid screen, and only when payout card data exists and
    /// _SpinHadCard is set. Clearing the flag makes the card effect show once per spin.
    /// </summary>
    private void OnCameraMovedToSlot(ProfileManager.ScreenType aPrevScreenType)
    {
        if (aPrevScreenType == ProfileManager.ScreenType.EnemyRaid)
        {
            if (ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData != null
            && ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData.Count > 0 && _SpinHadCard)
            {
                Fx_CardCollection mRefFxCard = (Fx_CardCollection)FxManager.Instance.GetFxInstance(FxKeys.FxCard.ToString());
                mRefFxCard.ShowFx(ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData, null);
                _SpinHadCard = false;
            }
        }
    }

    /// <summary>
    /// rate is passed unchanged to the coin effect. The earning reported is wallet coins minus
    /// coins before the spin; for example, 1500 − 1200 is sent as "300".
    /// </summary>
    private void ShowCoin(int rate)
    {
        GameKeys.SwipeFunctionality = false;
        Fx_Coin mRefFxCoin = (Fx_Coin)FxManager.Instance.GetFxInstance(FxKeys.FxCoin.ToString());
        mRefFxCoin.ShowCoinFx(rate, () =>
        {
            if (SlotSpinningHandler._OneSlotCycleCompleted != null)
            {
                SlotSpinningHandler._OneSlotCycleCompleted();
            }

            GameKeys.SwipeFunctionality = true;
        });



        Dictionary<string, string> parameters = FireBaseAnalytics.Instance.DefaultParams();
        parameters.Add("outcome_combination", SlotSpinningHandler.Instance._PrevSlotOutput);
        parameters.Add("earning", (ProfileManager.Instance._UserProfile._UserWallet._Coins - SlotSpinningHandler.Instance._PrevCoinAmount) + string.Empty);
        parameters.Add("chef_star_name", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME);
        parameters.Add("chef_star_balance", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT.ToString());
        parameters.Add("type", "source");
        FireBaseAnalytics.Instance.SendEvent("spin_slot", parameters);
    }

    /// <summary>
    /// Caches the theme data that GetValue reads. Each payout picks one effect, and payouts with no
    /// case here show nothing.
    /// </summary>
    private void OnSlotStopped(SlotSpinningHandler.SLOTPAYOUT aPayoutType)
    {
        mUserThemeData = ProfileManager.Instance._CurrThemeData;

        switch (aPayoutType)
        {
            case SlotSpinningHandler.SLOTPAYOUT.C:
                ShowCoin(80);
                break;
            case SlotSpinningHandler.SLOTPAYOUT.CC:
                ShowCoin(110);
                break;
            case SlotSpinningHandler.SLOTPAYOUT.CCC:
                ShowCoin(150);
                break;
            case SlotSpinningHandler.SLOTPAYOUT.B:
                ShowCoin(150);
                break;
            case SlotSpinningHandler.SLOTPAYOUT.BB:
                ShowCoin(250);
                break;
            case SlotSpinningHandler.SLOTPAYOUT.BBB:
                ShowCoin(350);
                break;
            case SlotSpinningHandler.SLOTPAYOUT.AAA:

                // While the FTUE is incomplete, the gesture hint stops and a tutorial popup
                // explains the result. The matching HideFTUEPopup handler starts the effect once
                // the popup closes.
                if (!ProfileManager.Instance._IsFTUEComplete)
                {
                    FTUEManager.Instance.StopGestureAnimation();
                    // Counts attack results during the FTUE. Only the first one (count 1) shows
                    // the popup; later ones go straight to the attack.
                    FTUEManager.Instance._AttackCount++;
                    if (FTUEManager.Instance._AttackCount == 1)
                    {
                        FTUEPopup attackpopup = (FTUEPopup)PopupManager.Instance.ShowPopup(PopupUniqueID.PfFTUEPopup.ToString(), string.Empty, string.Empty, HideFTUEPopupOnAttack1, false);
                        attackpopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_ATTACK.ToString()));
                    }
                    else
                    {
                        AttackScreen();
                    }
                }
                else
                {
                    AttackScreen();
                }
                break;
            case SlotSpinningHandler.SLOTPAYOUT.SSS:
                if (!ProfileManager.Instance._IsFTUEComplete)
                {
                    FTUEManager.Instance.StopGestureAnimation();

                    FTUEPopup sheildpopup = (FTUEPopup)PopupManager.Instance.ShowPopup(PopupUniqueID.PfFTUEPopup.ToString(), string.Empty, string.Empty, HideFTUEPopupOnShield, false);
                    sheildpopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_ALARM.ToString()));
                }
                else
                {
                    ShowSheild();
                }
                break;
            case SlotSpinningHandler.SLOTPAYOUT.EEE:
                if (!ProfileManager.Instance._IsFTUEComplete)
                {
                    FTUEManager.Instance.StopGestureAnimation();

                    FTUEPopup spinpopup = (FTUEPopup)PopupManager.Instance.ShowPopup(PopupUniqueID.PfFTUEPopup.ToString(), string.Empty, string.Empty, HideFTUEPopupOnEnergy, false);
                    spinpopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_ENERGY.ToString()));
                }
                else
                {
                    ShowEnergy();
                }
                break;
            case SlotSpinningHandler.SLOTPAYOUT.RRR:
                if (!ProfileManager.Instance._IsFTUEComplete)
                {
                    FTUEManager.Instance.StopGestureAnimation();
                    FTUEPopup raidpopup = (FTUEPopup)PopupManager.Instance.ShowPopup(PopupUniqueID.PfFTUEPopup.ToString(), string.Empty, string.Empty, HideFTUEPopupOnRaid, false);
                    raidpopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_RAID.ToString()));
                }
                else
                {
                    RaidScreen();
                }
                break;
            default:
                break;
        }

        // Any payout except raid marks the reels stopped with no delay, so a pending raid-panel
        // refresh runs now. After a raid result the refresh keeps waiting for a later stop or
        // SetSlotUI.
        if (aPayoutType != SlotSpinningHandler.SLOTPAYOUT.RRR)
        {
            mIsSlotStoped = true;
            waitTimeToSetRaider = 0;
        }
    }

    /// <summary>
    /// Hides the popup, then plays the energy effect. Its callback replays the spin-tap hint after
    /// the effect finishes.
    /// </summary>
    private void HideFTUEPopupOnEnergy(int aResult)
    {
        PopupManager.Instance.Hide(false);
        ShowEnergy(() => { FTUEManager.Instance.PlaySpinTapAnimation(); });
    }

    /// <summary>
    /// aResult is ignored; closing the popup always continues into the attack.
    /// </summary>
    private void HideFTUEPopupOnAttack1(int aResult)
    {
        PopupManager.Instance.Hide(false);
        AttackScreen();
    }

    /// <summary>
    /// Hides the popup and continues into the raid sequence, whatever aResult is.
    /// </summary>
    private void HideFTUEPopupOnRaid(int aResult)
    {
        PopupManager.Instance.Hide(false);
        RaidScreen();
    }

    /// <summary>
    /// Like the energy handler, it replays the spin-tap hint once the shield sequence has fully
    /// ended.
    /// </summary>
    private void HideFTUEPopupOnShield(int aResult)
    {
        PopupManager.Instance.Hide(false);
        ShowSheild(() => { FTUEManager.Instance.PlaySpinTapAnimation(); });
    }

    /// <summary>
    /// Linear search with an ordinal (case-sensitive) match on _SpinOutPut. It returns the first
    /// match's _PayValue, or 0 when nothing matches. It needs mUserThemeData, which OnSlotStopped
    /// sets.
    /// </summary>
    private int GetValue(string aType)
    {
        int lListCount = mUserThemeData._SlotPayOut.Count;
        for (int i = 0; i < lListCount; i++)
        {
            if (string.CompareOrdinal(mUserThemeData._SlotPayOut[i]._SpinOutPut, aType) == 0)
            {
                return mUserThemeData._SlotPayOut[i]._PayValue;
            }
        }
        return 0;
    }

    /// <summary>
    /// The atlas loads in a coroutine, so the background, header and custom images are applied
    /// later, when the callback runs. The atlas name is the restaurant name plus
    /// "_slotmachine_atlas"; for example, "Diner" gives "Diner_slotmachine_atlas". Raid details are
    /// applied right away.
    /// </summary>
    public void SetSlotUI()
    {
        StartCoroutine(ResourceManager.Instance.GetAtlas(ProfileManager.Instance._CurrThemeData._FolderPath,
            ProfileManager.Instance._CurrThemeData._RestaurantName + "_slotmachine_atlas", (SpriteAtlas t) => { LoadSlotBGImage(t); LoadSlotHeaderImage(t); InstantiateCustomImages(t); }));
        BotRaidDetailsUpdate(isUpdatedByServer);

        // Marks the slot stopped with a 4.5-second delay, so a server refresh pending when the
        // screen opens runs 4.5 seconds later.
        mIsSlotStoped = true;
        waitTimeToSetRaider = 4.5f;
    }

    /// <summary>
    /// Clearing the flag makes any deferred raid refresh wait until the reels stop.
    /// </summary>
    private void SpinSlot()
    {
        mIsSlotStoped = false;
    }

    /// <summary>
    /// A server push (true) defers the refresh until the reels stop and records that it is pending.
    /// False updates the panel at once.
    /// </summary>
    private void BotRaidDetailsUpdate(bool isUpdate)
    {
        if (isUpdate)
        {
            StartCoroutine(UpdateRaidUIAfterSlotStopeed());
            isUpdatedByServer = true;
        }
        else
        {
            UpdateDetails();
        }
    }

    /// <summary>
    /// The coin text shows total × multiplier; for example, 2000 × 3 gives 6000 in international
    /// number format. A DP containing "Image" or "image" is loaded as a named sprite from
    /// "botprofileimages", and its scale and position are reset at once, before the sprite arrives.
    /// Any other DP is converted from byte-array data, and the doubled scale and offset are applied
    /// in the callback. A null DP keeps the previous face.
    /// </summary>
    void UpdateDetails()
    {
        _TextEnemyRaidName.text = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME;
        _TextEnemyRaidCoinCount.text = GameUtility.GetTextInInterantionalNumberSystem(ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT
                  * ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].MULTIPLIER);

        if (ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP != null)
        {
            if (ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP.Contains("Image") || ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP.Contains("image"))
            {
                StartCoroutine(ResourceManager.Instance.GetSprite("botprofileimages", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP,
                 (Sprite sp) => { _ImageEnemyRaidFace.sprite = sp; }));

                _ImageEnemyRaidFace.transform.localScale = Vector3.one;
                _ImageEnemyRaidFace.transform.localPosition = Vector3.zero;
            }
            else
            {
                ImageConverter.GetTextureFromByteArray(ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP, (Sprite sp) =>
                {
                    _ImageEnemyRaidFace.sprite = sp;
                    _ImageEnemyRaidFace.transform.localScale = Vector3.one * 2;
                    _ImageEnemyRaidFace.transform.localPosition = Vector3.one * 40.3f;
                });
            }
        }
    }

    /// <summary>
    /// Waits for the stop flag, then for waitTimeToSetRaider. The text changes first, then the
    /// panel squashes to zero width in 0.2 seconds and springs back to full width in 0.8 seconds
    /// with a back ease.
    /// </summary>
    private IEnumerator UpdateRaidUIAfterSlotStopeed()
    {
        yield return new WaitUntil(() => { return mIsSlotStoped; });

        yield return new WaitForSeconds(waitTimeToSetRaider);
        UpdateDetails();

        LeanTween.scaleX(_RaidPanel, 0, 0.2f).setEaseLinear().setOnComplete(() =>
        {
            LeanTween.scaleX(_RaidPanel, 1, 0.8f).setEaseInOutBack();
        });
        isUpdatedByServer = false;
    }

    /// <summary>
    /// Both halves use the same sprite. The right half is mirrored by negating the x scale and x
    /// position; for example, scale (1.2,1,1) at (3,0,0) becomes (-1.2,1,1) at (-3,0,0). The three
    /// spin-button sprites are looked up by fixed names in the same atlas.
    /// </summary>
    private void LoadSlotBGImage(SpriteAtlas aSlotMachineAtlas)
    {
        _SlotBgLeft.sprite = aSlotMachineAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._SlotBgImgUrl);

        _SlotBgLeft.transform.localScale = ProfileManager.Instance._CurrThemeData._SlotBgImgScale;
        _SlotBgLeft.transform.localPosition = ProfileManager.Instance._CurrThemeData._SlotBgImgPos;

        _SlotBgRight.sprite = aSlotMachineAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._SlotBgImgUrl);
        _SlotBgRight.transform.localScale = new Vector3(-ProfileManager.Instance._CurrThemeData._SlotBgImgScale.x, ProfileManager.Instance._CurrThemeData._SlotBgImgScale.y, ProfileManager.Instance._CurrThemeData._SlotBgImgScale.z);
        _SlotBgRight.transform.localPosition = new Vector3(-ProfileManager.Instance._CurrThemeData._SlotBgImgPos.x, ProfileManager.Instance._CurrThemeData._SlotBgImgPos.y, ProfileManager.Instance._CurrThemeData._SlotBgImgPos.z);

        _spinButton_01.sprite = aSlotMachineAtlas.GetSprite("Spin_Button_01");
        _spinButton_02.sprite = aSlotMachineAtlas.GetSprite("Spin_Button_02");
        _spinButton_03.sprite = aSlotMachineAtlas.GetSprite("Spin_Button_03");
    }

    /// <summary>
    /// Only the scale is mirrored for the right header; neither header's position is set here.
    /// </summary>
    private void LoadSlotHeaderImage(SpriteAtlas aSlotMachineAtlas)
    {
        _SlotHeaderLeft.sprite = aSlotMachineAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._SlotHeaderImgUrl);
        _SlotHeaderLeft.transform.localScale = ProfileManager.Instance._CurrThemeData._SlotHeaderImgScale;

        _SlotHeaderRight.sprite = aSlotMachineAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._SlotHeaderImgUrl);
        _SlotHeaderRight.transform.localScale = new Vector3(-ProfileManager.Instance._CurrThemeData._SlotHeaderImgScale.x, ProfileManager.Instance._CurrThemeData._SlotHeaderImgScale.y, ProfileManager.Instance._CurrThemeData._SlotHeaderImgScale.z);
    }

    private void InstantiateCustomImages(SpriteAtlas aSlotMachineAtlas)
    {
    }

    /// <summary>
    /// Walks the theme's custom-image list by index, so mListCustomImg needs at least as many
    /// entries as that list. Entries that exist get their sprite, transform and sorting set and are
    /// shown; the rest are hidden. When the previous screen was the restaurant leaderboard, the
    /// leaderboard popup is shown at the end.
    /// </summary>
    private IEnumerator SetInfoCustomImages(SpriteAtlas aSlotMachineAtlas)
    {
        for (int i = 0; i < ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes.Count; i++)
        {
            if (ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes[i]._SlotCustomImgExist)
            {
                bool isSpritLoad = false;
                mListCustomImg[i].sprite = aSlotMachineAtlas.GetSprite(ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes[i]._SlotCustomImgURL);
                mListCustomImg[i].transform.localPosition = ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes[i]._SlotCustomImgPositions;
                mListCustomImg[i].transform.localScale = ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes[i]._SlotCustomImgScale;
                mListCustomImg[i].sortingLayerName = ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes[i]._SlotCustomImgLayerName;
                mListCustomImg[i].sortingOrder = ProfileManager.Instance._CurrThemeData._ListSlotCustomImgaes[i]._SlotCustomImgLayerOrder;
                mListCustomImg[i].gameObject.SetActive(true);
                isSpritLoad = true;
                yield return new WaitUntil(() => { return isSpritLoad == true; });
            }
            else
            {
                mListCustomImg[i].gameObject.SetActive(false);
            }
        }

        if (mRefGame._CameraController._PrevScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            mRefGame._CameraController.ShowLeaderBoardPopup();
        }
    }

    /// <summary>
    /// A multiplier of 1 returns the texts to y 0 and −0.7 and shrinks the bet badge to nothing.
    /// Any other value raises the texts to 0.25 and −0.4 and shows the badge; for example, 3 gives
    /// "WINS X3".
    /// </summary>
    private void OnBetMultiplerChange()
    {
        if (ProfileManager.Instance.pBetMultiplier == 1)
        {
            LeanTween.moveLocalY(_TextEnemyRaidName.gameObject, 0, 0.5f);
            LeanTween.moveLocalY(_TextEnemyRaidCoinCount.gameObject, -0.7f, 0.5f);

            LeanTween.scale(_BetOnRaid.gameObject, Vector3.zero, 0.5f);
        }
        else
        {
            LeanTween.moveLocalY(_TextEnemyRaidName.gameObject, 0.25f, 0.3f).setEaseInQuad();
            LeanTween.moveLocalY(_TextEnemyRaidCoinCount.gameObject, -0.4f, 0.3f).setEaseInQuad();

            _BetOnRaid.GetComponentInChildren<TMPro.TextMeshPro>().text = "WINS" + " X" + ProfileManager.Instance.pBetMultiplier;
            LeanTween.scale(_BetOnRaid.gameObject, Vector3.one, 0.5f).setEaseInExpo();
        }
    }

    /// <summary>
    /// Asks for an ad only when no continuous spin is running, the reels are still and the last
    /// reward has arrived. If no ad is shown, the button is rechecked.
    /// </summary>
    public void WatchVideoForSpins()
    {
        bool lShouldShowAds = false;
        if (!SpinController.Instance._IsContinueSpin && !SlotSpinningHandler.Instance._IsSpining && SpinController.Instance.isRewardRecieved)
        {
            lShouldShowAds = SpinController.Instance.WatchVideoForSpins(WatchAdResponse);
        }

        if (!lShouldShowAds)
        {
            ShouldShowAdsButton();
        }
    }

    /// <summary>
    /// Only a successful ad refreshes the button; after a failure it is left as it is.
    /// </summary>
    private void WatchAdResponse(int iResult, bool bSuccess)
    {
        if (bSuccess)
        {
            ShouldShowAdsButton();
        }
    }

    /// <summary>
    /// Always hidden during the FTUE. Otherwise it is shown when a spin-placement ad is available
    /// and free spins are 10 or fewer: 10 shows it, 11 hides it. The result is also returned.
    /// </summary>
    private bool ShouldShowAdsButton()
    {
        if (!ProfileManager.Instance._IsFTUEComplete)
        {
            _AddSpinButton.gameObject.SetActive(false);
            return false;
        }
        var lShouldEnableSpinButton = AdsManager.Instance.IsAdAvailable(IronSourceVideoAdsWrapper.Instance?.GetSpinPlacementName(), false, null)
             && ProfileManager.Instance._UserProfile._UserWallet._FreeSpins <= 10;

        _AddSpinButton.gameObject.SetActive(lShouldEnableSpinButton);
        return lShouldEnableSpinButton;
    }
}
