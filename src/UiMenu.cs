/*
 * Runs the slide-in side menu and routes each menu item to a screen, a popup or a coming-soon
 * panel. Awake parks the panel off screen, localizes the title and deactivates the object. Each
 * enable hides the top bar, refreshes the Facebook button from login state and lets every menu
 * item re-evaluate itself; disabling reverses the top bar and login subscription. ShowScreens is
 * the entry point for item clicks. Most screen switches follow one pattern: if the target screen
 * is already current, the side menu is removed; otherwise the cloud animation starts, the side
 * menu is removed, and a method invoked by name after the animation time moves the camera.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using Mango;

public class UiMenu : MonoBehaviour
{
    public Canvas _Canvas;

    public UiGameplay mRefGamePlay;
    public GameObject _MenuPanel;
    public CanvasGroup _FBButton;
    public Text _TextMenu;
    private float _MenuPanelWidth;
    private float _MenuPanelPos;

    public SpriteRenderer _BgSR;

    /// <summary>
    /// Each item is asked to EnableSelf every time the menu is enabled.
    /// </summary>
    public List<UiMenuItem> menuItems = new List<UiMenuItem>();

    public GameObject comingSoonPopUpPrefab_Gifts;
    public GameObject comingSoonPopUpPrefab_Achievements;
    public GameObject comingSoonPopUpPrefab_InviteFriends;
    void Awake()
    {
        // With a time of 0 the move is immediate, leaving the panel at local x equal to the screen
        // width.
        LeanTween.moveLocalX(_MenuPanel, Screen.width, 0).
        setEaseOutBack();
        _TextMenu.text = I2Utility.Instance.GetTermValue(LocalizeKey.K_MENU.ToString());
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so each enable adds exactly one login handler.
        GSHelper.OnGSLoginEvent += OnGSLogin;
        UiGameplay._ShowTopBar(false);

        FadeFBButton();

        ToggleMenuItems();
    }

    void OnDisable()
    {
        GSHelper.OnGSLoginEvent -= OnGSLogin;
        UiGameplay._ShowTopBar(true);
    }

    private void ToggleMenuItems()
    {
        for (int i = 0; i < menuItems.Count; i++)
        {
            menuItems[i].EnableSelf();
        }
    }

    #region GENERAL METHODS
    /// <summary>
    /// Both back actions start the camera's SetCameraMenu coroutine, differing only in the target
    /// screen.
    /// </summary>
    public void BackMenuFromSideMenu()
    {
        StartCoroutine(mRefGamePlay._CameraController.SetCameraMenu(null, false, ProfileManager.ScreenType.Menu));
    }

    public void BackMenuToRestaurant()
    {
        StartCoroutine(mRefGamePlay._CameraController.SetCameraMenu(null, false, ProfileManager.ScreenType.UserRestaurant));
    }

    #endregion

    #region SLOT 
    /// <summary>
    /// Shared pattern for screen switches; the string passed to Invoke must match a method on this
    /// class, so renaming that method stops the delayed camera move.
    /// </summary>
    public void ShowSlot()
    {
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine)
        {
            mRefGamePlay._CameraController.RemoveSideMenu();
        }
        else
        {
            Debug.LogError("ShowSlot");
            mRefGamePlay._RefAnimationClouds.gameObject.SetActive(true);
            mRefGamePlay._CameraController.RemoveSideMenu();
            Invoke("ShowSlotScreenAfterDailyBonus", mRefGamePlay._RefAnimationClouds._TimeForAnimation);
        }
    }

    void ShowSlotScreenAfterDailyBonus()
    {
        mRefGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.SlotMachine);
    }
    #endregion

    #region RESTAURANT
    public void ShowRestaurant()
    {
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant)
        {
            mRefGamePlay._CameraController.RemoveSideMenu();
        }
        else
        {

            mRefGamePlay._RefAnimationClouds.gameObject.SetActive(true);
            mRefGamePlay._CameraController.RemoveSideMenu();
            Invoke("ShowRestaurantFromSideMenu", mRefGamePlay._RefAnimationClouds._TimeForAnimation);
        }
    }

    void ShowRestaurantFromSideMenu()
    {
        mRefGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.UserRestaurant);
    }

    #endregion

    #region MY LEAGUE
    public void ShowMyLeague()
    {
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderboardMain)
        {
            mRefGamePlay._CameraController.RemoveSideMenu();
        }
        else
        {
            mRefGamePlay._RefAnimationClouds.gameObject.SetActive(true);
            mRefGamePlay._CameraController.RemoveSideMenu();
            Invoke("ShowMyLeagueFromSideMenu", mRefGamePlay._RefAnimationClouds._TimeForAnimation);
        }
    }

    void ShowMyLeagueFromSideMenu()
    {
        mRefGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.LeaderboardMain);
    }
    #endregion

    #region DailyBonus

    /// <summary>
    /// Unlike the other switches, this one also resets the global navigation before the clouds
    /// start, and its delayed step is the method named Test.
    /// </summary>
    public void ShowDailyBonus()
    {
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.DailyBonus)
        {
            mRefGamePlay._CameraController.RemoveSideMenu();
        }
        else
        {
            mRefGamePlay._CameraController._RefGlobalNav.Reset();
            mRefGamePlay._RefAnimationClouds.gameObject.SetActive(true);
            mRefGamePlay._CameraController.RemoveSideMenu();
            Invoke("Test", mRefGamePlay._RefAnimationClouds._TimeForAnimation);
        }
    }

    private void Test()
    {
        mRefGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.DailyBonus);
    }

    /// <summary>
    /// Coroutine form of the same delayed move: it waits the cloud animation time, then moves the
    /// camera to DailyBonus.
    /// </summary>
    IEnumerator ShowDailyBonusScreenFromSideMenu()
    {
        yield return new WaitForSeconds(mRefGamePlay._RefAnimationClouds._TimeForAnimation);
        mRefGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.DailyBonus);
    }

    #endregion

    #region STORE

    /// <summary>
    /// Store and leaderboard open popups over the current screen instead of moving the camera.
    /// </summary>
    public void ShowStore()
    {
        mRefGamePlay._CameraController.RemoveSideMenu();
        ShowStorePopup();
    }
    #endregion

    #region NEWS
    public void ShowNews()
    {
        // The popup is cast with as, so if the prefab's component is not an AttackEnemyListPopup,
        // tPopUp is null and SetInfo throws.
        AttackEnemyListPopup tPopUp = PopupManager.Instance.ShowPopup("PfAttackEnemyListPopup", I2Utility.Instance.GetTermValue("TITLE_NEWS"), "", ResultAttackEnemyListPopup) as AttackEnemyListPopup;
        tPopUp.SetInfo(false, true, false);

        mRefGamePlay._CameraController.RemoveSideMenu();
    }

    #endregion NEWS

    #region GIFTS

    GiftsPopup refPopup;

    public void ShowGifts()
    {
    }
    #endregion

    #region INVITE_FRIENDS

    public void ShowInviteFriends()
    {
    }

    #endregion

    #region PETS

    public void ShowPets()
    {
        StartCoroutine(ShowPetScreen());
    }

    /// <summary>
    /// Turns swipe input off before the clouds start, waits for their animation time, then moves
    /// the camera to the pet screen through SetCameraMenu.
    /// </summary>
    IEnumerator ShowPetScreen()
    {
        GameKeys.SwipeFunctionality = false;
        mRefGamePlay._RefAnimationClouds.gameObject.SetActive(true);
        yield return new WaitForSeconds(mRefGamePlay._RefAnimationClouds._TimeForAnimation);
        StartCoroutine(mRefGamePlay._CameraController.SetCameraMenu(null, false, ProfileManager.ScreenType.PetScreen));
    }

    #endregion

    #region CARD_COLLECTION

    public void ShowCardCollections()
    {
        StartCoroutine(mRefGamePlay._CameraController.SetCameraMenu(null, false, ProfileManager.ScreenType.CardScreen));
    }

    #endregion

    #region MAP

    public void ShowMap()
    {
        mRefGamePlay._RefAnimationClouds.gameObject.SetActive(true);
        mRefGamePlay._CameraController.RemoveSideMenu();
        Invoke("ShowMapFromSideMenu", mRefGamePlay._RefAnimationClouds._TimeForAnimation);
    }

    /// <summary>
    /// Enabling the map screen hands control to its OnEnable; clearing _IsCameraMoving lets
    /// ShowScreens accept clicks again.
    /// </summary>
    void ShowMapFromSideMenu()
    {
        mRefGamePlay._CameraController._RefUiMapScreen.gameObject.SetActive(true);
        mRefGamePlay._CameraController._IsCameraMoving = false;
    }

    #endregion

    #region LEADERBOARD

    public void ShowLeaderBoard()
    {
        mRefGamePlay._CameraController.RemoveSideMenu();
        ShowLeaderBoardPopup();
    }

    #endregion

    #region ACHIEVEMENT

    public void ShowAchievements()
    {
    }

    #endregion

    #region SETTING

    public void ShowSetting()
    {
        mRefGamePlay._CameraController.RemoveSideMenu();
        Debug.LogError("ShowSetting");
        PopupManager.Instance.ShowPopup("pfSettingsPopup", I2Utility.Instance.GetTermValue("SETTINGS"), "", ResultSettingsPopup);
    }
    private void ResultSettingsPopup(int aResult)
    {
    }

    #endregion

    #region FB STAT

    private void OnGSLogin(GameSparks.Api.Responses.AuthenticationResponse aResponse, bool aSuccess)
    {
        // Success maps to 1, giving half alpha; failure maps to 0, giving full alpha.
        FadeFBButton(aSuccess ? 1 : 0);
    }

    void ShowFbLogin()
    {
        mRefGamePlay._CameraController.RemoveSideMenu();
        FBHandler.Instance.ShowFBPopup();
    }

    /// <summary>
    /// The default of -1 means reading the current FBHandler login state instead of a login result.
    /// While logged in, the button is also made non-interactable; nothing in this method turns it
    /// back on.
    /// </summary>
    void FadeFBButton(int result = -1)
    {
        if (result < 0)
        {
            _FBButton.alpha = FBHandler.Instance._IsLoggedIn ? .5f : 1f;
        }
        else
        {
            _FBButton.alpha = result == 0 ? 1f : 0.5f;
        }
        if (FBHandler.Instance._IsLoggedIn)
        {
            _FBButton.GetComponentInParent<Button>().interactable = false;
        }
    }
    #endregion

    private void ResultAttackEnemyListPopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide(true);
        }
    }

    /// <summary>
    /// Only Gifts, Invite Friends and Achievements activate a coming-soon panel; every other item
    /// does nothing here.
    /// </summary>
    public void ShowComingSoonPopUp(MenuItem aItem)
    {
        switch (aItem)
        {
            case MenuItem.K_PLAY:
                break;
            case MenuItem.K_RESTAURANT:
                break;
            case MenuItem.K_CARNIVAL:
                break;
            case MenuItem.K_STORE:
                break;
            case MenuItem.K_DAILY_BONUS:
                break;
            case MenuItem.K_NEWS:
                break;
            case MenuItem.K_GIFTS:
                comingSoonPopUpPrefab_Gifts.SetActive(true);
                break;
            case MenuItem.K_INVITE_FRINEDS:
                comingSoonPopUpPrefab_InviteFriends.SetActive(true);

                break;
            case MenuItem.K_PETS:
                break;
            case MenuItem.K_COLLECTION:
                break;
            case MenuItem.K_MAP:
                break;
            case MenuItem.K_LEADERBOARD:
                break;
            case MenuItem.K_ACHIEVEMENT:
                comingSoonPopUpPrefab_Achievements.SetActive(true);

                break;
            case MenuItem.K_SETTING:
                break;
            case MenuItem.K_FB_LOGIN:
                break;
        }
    }
    /// <summary>
    /// Clicks are ignored while the camera is moving, so two transitions cannot overlap. Note that
    /// K_CARNIVAL opens My League, the LeaderboardMain screen.
    /// </summary>
    public void ShowScreens(MenuItem aItem)
    {
        if (mRefGamePlay._CameraController._IsCameraMoving)
        {
            return;
        }
        switch (aItem)
        {
            case MenuItem.K_PLAY:
                ShowSlot();
                break;
            case MenuItem.K_RESTAURANT:
                ShowRestaurant();
                break;
            case MenuItem.K_CARNIVAL:
                ShowMyLeague();
                break;
            case MenuItem.K_STORE:
                ShowStore();
                break;
            case MenuItem.K_DAILY_BONUS:
                ShowDailyBonus();
                break;
            case MenuItem.K_NEWS:
                ShowNews();
                break;
            case MenuItem.K_GIFTS:
                ShowGifts();
                break;
            case MenuItem.K_INVITE_FRINEDS:
                ShowInviteFriends();
                break;
            case MenuItem.K_PETS:
                ShowPets();
                break;
            case MenuItem.K_COLLECTION:
                ShowCardCollections();
                break;
            case MenuItem.K_MAP:
                ShowMap();
                break;
            case MenuItem.K_LEADERBOARD:
                ShowLeaderBoard();
                break;
            case MenuItem.K_ACHIEVEMENT:
                ShowAchievements();
                break;
            case MenuItem.K_SETTING:
                ShowSetting();
                break;
            case MenuItem.K_FB_LOGIN:
                ShowFbLogin();
                break;

        }
    }

    #region LEADERBOARD

    private void ShowStorePopup()
    {
        PopupManager.Instance.ShowPopup("PfStorePopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_STORE.ToString()), "", ResultStorePopup);
    }

    private void ShowLeaderBoardPopup()
    {
        // Removing a handler that was never added is harmless for C# events, so this line is safe
        // to run on every call.
        CameraController._OnSuccessFullMenuHide -= ShowLeaderBoardPopup;
        LeaderBoardPopup tPopUp = PopupManager.Instance.ShowPopup("PfLeaderBoardPopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_LEADERBOARD_POPUP_TITLE.ToString()), "", ResultLeaderBoardPopup) as LeaderBoardPopup;
        // The list index depends only on the Facebook login state: 0 when logged in, 1 otherwise.
        if (FBHandler.Instance._IsLoggedIn)
        {
            tPopUp.ShowList(0);
        }
        else
        {
            tPopUp.ShowList(1);
        }
    }

    /// <summary>
    /// The popup must expose at least three list-type images, all of which are hidden. isFetch
    /// picks ShowList(3); otherwise the League leaderboard is shown directly from its current data.
    /// </summary>
    public void ShowLeagueLBPopup(bool isFetch = true)
    {
        LeaderBoardPopup tPopUp = PopupManager.Instance.ShowPopup("PfLeagueLeaderBoardPopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_CARNIVAL.ToString()), "", ResultLeaguePopup) as LeaderBoardPopup;
       
        tPopUp._ImageListType[0].gameObject.SetActive(false);
        tPopUp._ImageListType[1].gameObject.SetActive(false);
        tPopUp._ImageListType[2].gameObject.SetActive(false);

        if (isFetch)
        {
            tPopUp.ShowList(3);
        }
        else
        {
            tPopUp.ShowLeaderBoard(Leaderboard.LBType.League);
        }
    }

    private void ResultLeaguePopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide(true);
        }
    }
    private void ResultLeaderBoardPopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide(true);
        }
    }

    #endregion

    /// <summary>
    /// Unlike the leaderboard and league handlers, this one calls Hide with no argument.
    /// </summary>
    private void ResultStorePopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
    }

    /// <summary>
    /// Values follow the declaration order from 0, so inserting a member renumbers all later ones;
    /// this matters wherever the values are stored as integers, such as Unity-serialized fields.
    /// </summary>
    public enum MenuItem
    {
        K_PLAY,
        K_RESTAURANT,
        K_CARNIVAL,
        K_STORE,
        K_DAILY_BONUS,
        K_NEWS,
        K_GIFTS,
        K_INVITE_FRINEDS,
        K_PETS,
        K_COLLECTION,
        K_MAP,
        K_LEADERBOARD,
        K_ACHIEVEMENT,
        K_SETTING,
        K_FB_LOGIN,
    }
}
