/*
 * Runs the dish upgrade menu: it registers with its parent screen on Awake, slides its background
 * in on enable and out on disable, and blocks swiping and sprite touches while open. Each enable
 * and each dish-upgrade callback from UpgradeManager refreshes every tile from the profile's dish
 * levels and costs, and during the tutorial limits which buy buttons respond. Tapping an upgrade
 * or damage button forwards the tile index to UpgradeManager's static delegate and closes the
 * screen, which restores sprite touches.
 */
using System.Collections.Generic;
using Mango;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

public class UiUpgradeScreens : UIScreen
{
    public List<UiUpgradeTile> _Tiles;

    public Text _TextButtonBuy;
    [SerializeField]
    private Transform m_Bg;

    public Text titleText;
    public GameObject _ButtonClose;

    protected override void Awake()
    {
        
        Init("Upgrade", false, true, _Parent);
        _Parent.AddScreen(this);
        base.Awake();

        // Parked 1.5 screen heights down with zero duration so it starts off screen; OnEnable then
        // slides it up to -72.
        LeanTween.moveLocalY(m_Bg.gameObject, -1.5f * Screen.height, 0);
    }

    private void OnEnable()
    {
        // SwipeFunctionality comes back in OnDisable, while SpriteTouchable comes back only in
        // CloseScreen.
        GameKeys.SwipeFunctionality = false;
        GameKeys.SpriteTouchable = false;
        ChangeUpgradeTilesStatus();
        LeanTween.moveLocalY(m_Bg.gameObject, -72f, 0.3f).setEaseOutBack();
        titleText.text = "Menu - " + ProfileManager.Instance._CurrThemeData._RestaurantName;

        // In the tutorial the close button shows only when the current step isn't forced.
        if (!ProfileManager.Instance._IsFTUEComplete)
            _ButtonClose.SetActive(!FTUEManager.Instance.IsForcedFTUE());
        else
            _ButtonClose.SetActive(true);
    }

    private void OnDisable()
    {
        GameKeys.SwipeFunctionality = true;
        LeanTween.moveLocalY(m_Bg.gameObject, -1.5f * Screen.height, 0);
    }

    void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so tile refreshes arrive even while the
        // screen is disabled.
        UpgradeManager._OnDishUpgrade += OnDishUpgrade;
    }

    public void onUpgradeButtonTapped(int buttonIndex)
    {
        if (UpgradeManager._UpgradeTapped != null)
        {
            UpgradeManager._UpgradeTapped(buttonIndex);
            // The gesture hint stops only during a forced tutorial step.
            if (!ProfileManager.Instance._IsFTUEComplete && FTUEManager.Instance.IsForcedFTUE())
                FTUEManager.Instance.StopGestureAnimation();
        }
        // The screen closes even when no upgrade handler is subscribed.
        CloseScreen();
    }

    public void onDamageButtonTapped(int buttonIndex)
    {
        if (UpgradeManager._DamageTapped != null)
        {
            UpgradeManager._DamageTapped(buttonIndex);
        }
        // As with upgrades, the screen closes whether or not a damage handler is subscribed.
        CloseScreen();
    }

    public override void CloseScreen()
    {
        // Pairs with OnEnable, which turned sprite touches off.
        GameKeys.SpriteTouchable = true;
        base.CloseScreen();

    }

    private void ChangeUpgradeTilesStatus()
    {
        // Tile k shows dish k, so _DishInfo needs at least as many entries as _Tiles.
        var tileCount = _Tiles.Count;

        for (int k = 0; k < tileCount; k++)
        {
            int starCount = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[k].UpgradeCosts.Length;
            
            int currentStar = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(k);
            // Level 0 shows only the next-dish image with button and cost; a level at or past the
            // cost count is complete, e.g. 3 costs and level 3, and hides the button.
            if (currentStar == 0)
            {
                _Tiles[k].ChangeUIStatus(k, currentStar, starCount, false, true, false, true, true);
            }
            else if (currentStar >= ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[k].UpgradeCosts.Length)
            {
                _Tiles[k].ChangeUIStatus(k, currentStar, starCount, false, true, false, false, true);
                // Set after ChangeUIStatus, which would otherwise overwrite the cost text.
                _Tiles[k]._Cost.text = "Completed!";
            }
            else
            {
                _Tiles[k].ChangeUIStatus(k, currentStar, starCount);
            }

            // Tutorial gating: highlight 0 or 1 enables only that tile, 2 enables tiles 0 and 1,
            // -1 disables all, 5 enables all, and any other value keeps the states from
            // ChangeUIStatus. Outside the tutorial, interactability isn't changed here.
            if (!ProfileManager.Instance._IsFTUEComplete)
            {
                if (FTUEManager.Instance.IsForcedFTUE())
                {
                    int indexToHighlight = FTUEManager.Instance.GetCurrentUpgradeButtonIdToHighlight();
                    if (indexToHighlight == 0 || indexToHighlight == 1)
                    {
                        _Tiles[k].ChangeButtonStatus(false);
                        _Tiles[indexToHighlight].ChangeButtonStatus(true);
                    }
                    else if (indexToHighlight == 2)
                    {
                        _Tiles[k].ChangeButtonStatus(false);
                        _Tiles[0].ChangeButtonStatus(true);
                        _Tiles[1].ChangeButtonStatus(true);
                    }
                    else if (indexToHighlight == -1)
                    {
                        _Tiles[k].ChangeButtonStatus(false);
                    }
                    else if (indexToHighlight == 5)
                    {
                        _Tiles[k].ChangeButtonStatus(true);
                    }
                }
                else
                {
                    _Tiles[k].ChangeButtonStatus(true);
                }
            }
        }
    }
    
    private void OnDishUpgrade(bool interactable, int index)
    {
        // The given tile is set first, then the full refresh runs and may override it during the
        // tutorial.
        _Tiles[index].ChangeButtonStatus(interactable);
        ChangeUpgradeTilesStatus();
        // Closes the screen once the upgrade completes the level.
        if (RestaurantManager.Instance._IsLevelComplete)
        {
            CloseScreen();
        }
    }

    void OnDestroy()
    {
        UpgradeManager._OnDishUpgrade -= OnDishUpgrade;
    }
}
