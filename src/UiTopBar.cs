/*
 * Drives the top HUD bar: coin, star and rank text, shield icons, and the league, slot-machine and
 * menu buttons. OnEnable subscribes its update methods to profile and wallet change delegates and
 * to its own static hide/show delegates, then runs each update once so the bar matches the profile
 * at once; OnDisable removes the same handlers. The coin, star and rank updates compare against a
 * cached previous value and redraw or animate only on change, while the shield update always
 * redraws. Button handlers open the store popup, change coins through GSHelper, add a shield, or
 * open the menu, league board and slot screen.
 */
using Mango;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameSparks.Api.Messages;

public class UiTopBar : MonoBehaviour
{
    public Text _TextCoins;
    public Text _TextStars;
    public Text _TextRank;
    public Animator _Animator;
    public GameObject[] _ShieldList;

    public UiGameplay _RefUiGamePlay;
    public GameObject _ButtonLeague;
    public GameObject _ButtonSlotMachine;
    public Button _ButtonShowMenu;

    /// <summary>
    /// Static, so any code can show or hide these buttons without a reference; while the bar is
    /// disabled its handlers are not attached and such calls don't reach it.
    /// </summary>
    public static UnityAction<bool> _HideLeagueButton;
    public static UnityAction<bool> _HideSlotMachineButton;
    public static UnityAction<bool> _HideShowMenuButton;

    /// <summary>
    /// These start at 0, so a first update whose value is also 0 changes nothing and leaves the
    /// text as set in the scene.
    /// </summary>
    private long prevCoin;
    private int prevStar;
    private int prevRank;

	// Use this for initialization
    private void Awake()
    {
    }

    void Start () 
	{

    }
    private void OnEnable()
    {
        ProfileManager._CoinUpdate += CoinUpdate;
        ProfileManager._ShieldUpdate += ShieldUpdate;
        ProfileManager._RankUpdate += RankUpdate;
        UserWallet.OnFieldUpdation += StarUpdate;
        _HideLeagueButton += HideShowLeagueButton;
        _HideSlotMachineButton += HideShowSlotButton;
        _HideShowMenuButton += HideShowMenuButton;

        // Values that changed while the bar was disabled would otherwise stay stale until their
        // next change event.
        ShieldUpdate();
        StarUpdate();
        RankUpdate();
        CoinUpdate();
    }

    private void OnDisable()
    {
        // Must mirror OnEnable exactly; a handler left attached would keep running on a disabled
        // or destroyed bar.
        ProfileManager._CoinUpdate -= CoinUpdate;
        ProfileManager._ShieldUpdate -= ShieldUpdate;
        ProfileManager._RankUpdate -= RankUpdate;
        UserWallet.OnFieldUpdation -= StarUpdate;
        _HideLeagueButton -= HideShowLeagueButton;
        _HideSlotMachineButton -= HideShowSlotButton;
        _HideShowMenuButton -= HideShowMenuButton;
    }

    public void ShowStorePopUp()
    {
        StorePopup popup = PopupManager.Instance.ShowPopup("PfStorePopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_STORE.ToString()), string.Empty,
                            ResultStorePopup, false) as StorePopup;
        popup.ShowList(1);
    }

    /// <summary>
    /// Only result 0 hides the popup; any other result is ignored here.
    /// </summary>
    private void ResultStorePopup(int aResult)
    {
        if (aResult == 0)
        {
            //Close Pop Up
            PopupManager.Instance.Hide(false);
        }
    }

    public void AddCoins()
    {
        // The local wallet changes only inside the callback, once the request answers, and by
        // _TestIncreaseCoinsValue.
        GSHelper.Instance.IncreaseCoins((response) =>
        {
            ProfileManager.Instance._UserProfile._UserWallet.
              UpdateCoins(ProfileManager.Instance._UserProfile._UserWallet._Coins + GSHelper.Instance._TestIncreaseCoinsValue);
        },1000000000);
    }

    public void RemoveCoins()
    {
        // Nothing is sent when the wallet holds less than the step, so this path never takes the
        // local balance below zero; for example 300 coins with a step of 500 does nothing.
        if (ProfileManager.Instance._UserProfile._UserWallet._Coins < GSHelper.Instance._TestIncreaseCoinsValue)
        {
            return;
        }

        GSHelper.Instance.ReduceCoins((response)=>
        {
            ProfileManager.Instance._UserProfile._UserWallet.
                     UpdateCoins(ProfileManager.Instance._UserProfile._UserWallet._Coins - GSHelper.Instance._TestIncreaseCoinsValue);
        });
    }

    public void AddShield()
    {
        ProfileManager.Instance.AddOrConsumeShield(1);
    }

    public void ShowMenu()
    {
        // A tap during a slot spin resets the spin button instead of opening the menu.
        if (SlotSpinningHandler.Instance._IsSpining)
        {
            SpinController.Instance.ResetSpinButton();
            return;
        }

        // The menu also stays shut while the camera moves, the free spin wheel turns, an upgrade
        // runs or swiping is turned off.
        if (_RefUiGamePlay._CameraController._IsCameraMoving || DailySpinController.Instance._FreeSpinRotator._IsSpinning || GameKeys.Upgrading || !GameKeys.SwipeFunctionality)
        {
            return;
        }

        // The menu object is activated first, then the camera is sent to the menu screen.
        _RefUiGamePlay._RefMenu.gameObject.SetActive(true);
        _RefUiGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.Menu);
    }

    public void ShowLeagueLB(bool isFetch)
    {
        // Same guards as ShowMenu, so the league board can't open mid-spin, mid-camera-move or
        // during an upgrade.
        if (SlotSpinningHandler.Instance._IsSpining)
        {
            SpinController.Instance.ResetSpinButton();
            return;
        }

        if (_RefUiGamePlay._CameraController._IsCameraMoving || DailySpinController.Instance._FreeSpinRotator._IsSpinning || GameKeys.Upgrading || !GameKeys.SwipeFunctionality)
        {
            return;
        }

        // isFetch is passed through unchanged to the menu's league popup.
        _RefUiGamePlay._RefMenu.ShowLeagueLBPopup(isFetch);
    }

    public void ShowSlotScreen()
    {
        _RefUiGamePlay._RefMenu.ShowSlot();
    }

    void CoinUpdate()
    {
        if (prevCoin != ProfileManager.Instance.pCoin)
        {
            // The displayed coins exclude the returning-bonus coins, and prevCoin keeps that
            // same net value as the next count-up start. For example, pCoin 1500 with a bonus of
            // 500 counts up to 1000.
            GameUtility.ScoreIncrementor(_TextCoins, prevCoin, ProfileManager.Instance.pCoin
                                      - ProfileManager.Instance._UserProfile._UserLoginData._ReturningBonus.REWARDED_COINS, .5f, true);
            prevCoin = ProfileManager.Instance.pCoin - ProfileManager.Instance._UserProfile._UserLoginData._ReturningBonus.REWARDED_COINS;
        }
    }

    void StarUpdate()
    {
        // Stars held back by the slot handler are left out of the display; pStar 12 with 2 held
        // shows 10.
        var currentStars = ProfileManager.Instance.pStar - SlotSpinningHandler.Instance._StarToHold;
        if (prevStar != currentStars)
        {
            _TextStars.text = currentStars.ToString();
            // The trigger and sound fire on any change, a decrease included.
            _Animator.SetTrigger("star");
            MasterAudioHelper.PlaySound("Star gained and added", 1);
            prevStar = currentStars;
        }
    }

    void RankUpdate()
    {
        // During the tutorial before step 3, rank 5 is written through UpdatePlayerRank before the
        // comparison below.
        if (!ProfileManager.Instance._IsFTUEComplete && FTUEManager.Instance._CurrentStepIndex < 3)
        {
            ProfileManager.Instance._UserProfile._UserScriptData.UpdatePlayerRank(5);
        }
        if (prevRank != ProfileManager.Instance.pRank)
        {
            // The new rank is cached first and that cached value is what gets displayed.
            prevRank = ProfileManager.Instance.pRank;
            _TextRank.text = prevRank.ToString();
            // A punch scale to 1.5 over one second marks the change.
            LeanTween.scale(_TextRank.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 1f).setEasePunch().setOnCompleteOnStart(true);
        }
    }

    void ShieldUpdate()
    {
        // One icon per shield is switched on, capped at the icon count; 5 shields with 3 icons
        // turns on all 3.
        for (int k = 0; k < ProfileManager.Instance.pShield; k++)
        {
            if (k < _ShieldList.Length)
            {
                _ShieldList[k].SetActive(true);
            }
        }

        // When shields outnumber icons this is negative and the loop below starts past the end,
        // hiding nothing; with 1 shield and 3 icons, icons 1 and 2 are hidden.
        var iconsToHide = _ShieldList.Length - ProfileManager.Instance.pShield;
        if (iconsToHide != 0)
        {
            for (int k = ProfileManager.Instance.pShield; k < _ShieldList.Length; k++)
            {
                _ShieldList[k].SetActive(false);
            }
        }
    }

    void HideShowLeagueButton(bool show)
    {
        _ButtonLeague.SetActive(show);
    }

    void HideShowSlotButton(bool show)
    {
        _ButtonSlotMachine.SetActive(show);
    }

    /// <summary>
    /// The league and slot buttons are hidden outright, but the menu button stays visible and only
    /// stops responding to taps.
    /// </summary>
    void HideShowMenuButton(bool show)
    {
        _ButtonShowMenu.interactable = show;
    }
}
