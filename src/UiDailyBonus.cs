using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Daily bonus screen registered with its parent gameplay screen under "DAILYBONUS".
/// </summary>
public class UiDailyBonus : UIScreen
{
    private UiGameplay mRefGame;

    /// <summary>
    /// Init and AddScreen run before base.Awake, and the parent is cast to UiGameplay, so this
    /// screen must sit under one.
    /// </summary>
    protected override void Awake()
    {
        Init("DAILYBONUS", false, true, _Parent);
        _Parent.AddScreen(this);

        base.Awake();
        mRefGame = (UiGameplay)_Parent;
        _UiCanvasObject.SetActive(false);
    }

    /// <summary>
    /// Coming back from the restaurant leaderboard reopens its popup. The top bar's slot machine
    /// button (back to the slot) is shown while this screen is enabled and hidden again on disable.
    /// </summary>
    private void OnEnable()
    {
        if (mRefGame._CameraController._PrevScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            mRefGame._CameraController.ShowLeaderBoardPopup();
        }
        if (UiTopBar._HideSlotMachineButton != null)
        {
            UiTopBar._HideSlotMachineButton(true);
        }
    }

    private void OnDisable()
    {
        _UiCanvasObject.SetActive(false);
        if (UiTopBar._HideSlotMachineButton != null)
        {
            UiTopBar._HideSlotMachineButton(false);
        }
    }

    public override void CloseScreen()
    {
        base.CloseScreen();

    }
}
