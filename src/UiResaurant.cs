/*
 * Restaurant child screen of a UiGameplay parent. Each time it is enabled, it switches among three
 * panels (own restaurant, enemy attack and leaderboard) according to ProfileManager's screen type.
 * Each switch records the active panel as _CanvasObject, stores the screen type, and rebuilds the
 * restaurant through RestaurantManager when a RestaurantManager instance exists. ShowScreen also
 * hands _CanvasObject to the gameplay screen and advances the first-time-user flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiResaurant : UIScreen
{
    #region Variables

    public GameObject _UiRestaurant;
    public GameObject _UiAttack;
    public GameObject _UiLeaderBoard;
    public GameObject _AttackLeaderBoard;

    public UiGameplay mRefGame;

    public GameObject _CanvasObject;

    public GameObject _ButtonBuild;
    
    #endregion


    #region Setup...

    protected override void Awake()
    {
        // Registers with the parent assigned in the Inspector before base.Awake can deactivate
        // this object; passing _Parent keeps that assignment.
        base.Init("RESTAURANT", false, true, _Parent);
        _Parent.AddScreen(this);

        base.Awake();

        // The parent must be a UiGameplay, or this cast throws.
        mRefGame = (UiGameplay)_Parent;

        _UiAttack.SetActive(false);
    }
    #endregion


    #region Unity Callbacks...

    private void OnEnable()
    {
        // Any other screen type leaves the panels as they were.
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant)
        {
            RestaurantScreen();
        }
        else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            AttackScreen();
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            LeaderboardRestoScreen();
        }
    }

    private void OnDisable()
    {
    }

    protected override void Update()
    {
        base.Update();

        // The U key opens the child screen whose Id is "Upgrade".
        if (Input.GetKeyUp(KeyCode.U))
        {
            ShowScreen("Upgrade");

        }

    }


    #endregion


    #region Button Callbacks...

    public override void ShowScreen(string id)
    {
        // Children are switched only while sprites are touchable, but the first-time-user step
        // below runs either way.
        if (GameKeys.SpriteTouchable)
        {
            base.ShowScreen(id);
            mRefGame._CurrentCanvas = _CanvasObject;
        }

        // During the first-time flow, a show counts as the awaited tap: the gesture hint stops and
        // a forced step is marked complete.
        if (!ProfileManager.Instance._IsFTUEComplete)
        {
            FTUEManager.Instance.StopGestureAnimation();

            if (FTUEManager.Instance.IsForcedFTUE())
            {
                FTUEManager.Instance.FTUEStepComplete();
            }
        }
    }

    public override void CloseScreen()
    {
        base.CloseScreen();
    }

    public void SlotScreen()
    {
        mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.SlotMachine);
    }

    #endregion


    public void RestaurantScreen()
    {
        _UiAttack.SetActive(false);
        _UiLeaderBoard.SetActive(false);
        _UiRestaurant.SetActive(true);
        _CanvasObject = _UiRestaurant;
        ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.UserRestaurant;
        if (RestaurantManager.Instance != null)
        {
            RestaurantManager.Instance.BuildRestaurent();
        }
    }

    public void AttackScreen()
    {
        _UiAttack.SetActive(true);
        _UiRestaurant.SetActive(false);
        _UiLeaderBoard.SetActive(false);
        _CanvasObject = _UiAttack;
        ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.EnemyAttack;
        // During the first-time flow, the first attack shows an info popup after a one-second
        // delay.
        if (!ProfileManager.Instance._IsFTUEComplete && FTUEManager.Instance._AttackCount == 1)
        {
            StartCoroutine(ShowFTUEPopup());
        }
        if (RestaurantManager.Instance != null)
        {
            RestaurantManager.Instance.BuildRestaurent();
        }
    }

    private IEnumerator ShowFTUEPopup()
    {
        yield return new WaitForSeconds(1);
        // The popup's callback hides it whatever result it reports.
        FTUEPopup ftuePopup = PopupManager.Instance.ShowPopup("PfFTUEPopup", string.Empty, string.Empty, HideFTUEPopupOnAttack1Info) as FTUEPopup;
        ftuePopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_ATTACK_INFO.ToString()));
    }

    public void LeaderboardRestoScreen()
    {
        _UiAttack.SetActive(false);
        _UiRestaurant.SetActive(false);
        _CanvasObject = _UiLeaderBoard;
        _UiLeaderBoard.SetActive(true);
        ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.LeaderBoardRestaurant;
        if (RestaurantManager.Instance != null)
        {
            RestaurantManager.Instance.BuildRestaurent();
        }
    }

    #region Internal...

    private void HideFTUEPopupOnAttack1Info(int aResult)
    {
        PopupManager.Instance.Hide();
    }

    #endregion
}
