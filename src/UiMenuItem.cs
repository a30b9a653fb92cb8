/*
 * Drives one menu entry. EnableSelf shows or hides the button by comparing the player level with
 * feature unlock levels, and some entries are hidden outright. Start sets a localized label keyed
 * by the enum name and hides the badge object for every entry except K_FB_LOGIN. A click is handed
 * to the owning UiMenu, either as a coming-soon popup or as a screen.
 */
using UnityEngine;
using UnityEngine.UI;



public class UiMenuItem : MonoBehaviour
{
    public UiMenu _RefUiMenu;
    public UiMenu.MenuItem _TypeMenuItem;
    public Text _Text;
    public Text _TextBatch;
    public GameObject _Batch;

    public void EnableSelf()
    {
        gameObject.SetActive(ShouldShowButton());
    }

    void Start()
    {
        // Enum names are compared ordinally, so only K_FB_LOGIN leaves _Batch as it is; every
        // other entry hides it.
        if(0 != string.CompareOrdinal(_TypeMenuItem.ToString(), UiMenu.MenuItem.K_FB_LOGIN.ToString()))
        {
            _Batch.SetActive(false);
        }
        _Text.text  = I2Utility.Instance.GetTermValue(_TypeMenuItem.ToString());
    }

    public void OnItemClick()
    {
        if(UiMenu.MenuItem.K_INVITE_FRINEDS == _TypeMenuItem || UiMenu.MenuItem.K_ACHIEVEMENT == _TypeMenuItem || UiMenu.MenuItem.K_GIFTS == _TypeMenuItem)
        {
            _RefUiMenu.ShowComingSoonPopUp(_TypeMenuItem);
        }
        else
        {
            _RefUiMenu.ShowScreens(_TypeMenuItem);
        }
    }

    bool ShouldShowButton()
    {
        bool showButton = true;

        // A level below the unlock level hides the button and an equal level passes. For example,
        // level 4 against a DailySpinUnlockLevel of 5 hides the daily bonus, while level 5 shows
        // it. Entries not listed here are shown.
        switch(_TypeMenuItem)
        {
            case UiMenu.MenuItem.K_DAILY_BONUS:
                if(ProfileManager.Instance.pLevel < ProfileManager.Instance._UserProfile._UserLoginData._FeatureUnlocks.DailySpinUnlockLevel)
                {
                    showButton = false;                    
                }
                break;

            case UiMenu.MenuItem.K_PETS:
                if(ProfileManager.Instance.pLevel < ProfileManager.Instance._UserProfile._UserLoginData._FeatureUnlocks.PetUnlockLevel)
                {
                    showButton = false;
                }
                break;

            case UiMenu.MenuItem.K_COLLECTION:
                if(ProfileManager.Instance.pLevel < ProfileManager.Instance._UserProfile._UserLoginData._FeatureUnlocks.GachaUnlockLevel)
                {
                    showButton = false;
                }
                break;

            case UiMenu.MenuItem.K_GIFTS:
            case UiMenu.MenuItem.K_INVITE_FRINEDS:
            case UiMenu.MenuItem.K_LEADERBOARD:
            case UiMenu.MenuItem.K_ACHIEVEMENT:
                showButton = false;
                break;

            default:
                showButton = true;
                break;
        }
        return showButton;
    }
}
