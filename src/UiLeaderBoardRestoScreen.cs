/*
 * Shows the details of one leaderboard row chosen elsewhere and takes the player back when it is
 * closed. Each time the object is enabled, SetInfo reads the selected list type and row index from
 * the Leaderboard singleton and hides the game's top bar. It then fills in the rank, rank styling,
 * coins and name, and starts loading the avatar in the background. CloseScreen shows the top bar
 * again and returns the camera to whatever screen was recorded as the previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using Mango;

public class UiLeaderBoardRestoScreen : MonoBehaviour
{
    public Text _TextNumber;
    public Outline _OutLineTextNumber;
    public Image _ImageBadge;
    public Image _ImageFace;
    public Text _TextName;
    public Text _TextRestaurant;
    public Text _Textcoin;
    public GameObject _BadgePanel;
    public Sprite SpriteBadge1;
    public Sprite SpriteBadge2;
    public Sprite SpriteBadge3;

    public Color ColorNormalTextNumber;
    public Color ColorTextNumber1;
    public Color ColorTextNumber2;
    public Color ColorTextNumber3;
    public Color ColorOutlineTextNumber1;
    public Color ColorOutlineTextNumber2;
    public Color ColorOutlineTextNumber3;

    /// <summary>
    /// Row shown by the last SetInfo call; mIndex keeps the index it was read from.
    /// </summary>
    Leaderboard.LBData mLBData;
    int mIndex;

    public UiResaurant _RefUiResaurant;

    /// <summary>
    /// The screen is filled each time it is shown, for the row visited.
    /// </summary>
    void Start()
    {
    }
    void OnEnable()
    {
        SetInfo();
    }

    void OnDisable()
    {
    }


    /// <summary>
    /// The selected index is used without a check, so it must be valid for the list of the selected
    /// type or the lookup throws.
    /// </summary>
    public void SetInfo()
    {
        _RefUiResaurant.mRefGame._TopBar.gameObject.SetActive(false);

        if (Leaderboard.Instance._CurrentSelectedLBType == Leaderboard.LBType.Country)
        {
            mLBData = Leaderboard.Instance._LBDataCountry[Leaderboard.Instance._CurrentSelectedRestoIndex];
        }
        else if (Leaderboard.Instance._CurrentSelectedLBType == Leaderboard.LBType.Global)
        {
            mLBData = Leaderboard.Instance._LBDataGlobal[Leaderboard.Instance._CurrentSelectedRestoIndex];
        }
        else
        {
            // Types other than Country and Global are resolved through GetList.
            mLBData = Leaderboard.Instance.GetList(Leaderboard.Instance._CurrentSelectedLBType)[Leaderboard.Instance._CurrentSelectedRestoIndex];
        }

        mIndex = Leaderboard.Instance._CurrentSelectedRestoIndex;
        _TextNumber.text = mLBData.RANK.ToString();

        // Ranks 1 to 3 get their own text colour, outline and badge. Other ranks hide the badge
        // panel and outline, so both are turned on first for a top-3 row shown after such a rank.
        _BadgePanel.SetActive(true);
        _OutLineTextNumber.enabled = true;
        if (mLBData.RANK == 1)
        {
            _TextNumber.color = ColorTextNumber1;
            _OutLineTextNumber.effectColor = ColorOutlineTextNumber1;
            _ImageBadge.sprite = SpriteBadge1;
        }
        else if (mLBData.RANK == 2)
        {
            _TextNumber.color = ColorTextNumber2;
            _OutLineTextNumber.effectColor = ColorOutlineTextNumber2;
            _ImageBadge.sprite = SpriteBadge2;
        }
        else if (mLBData.RANK == 3)
        {
            _TextNumber.color = ColorTextNumber3;
            _OutLineTextNumber.effectColor = ColorOutlineTextNumber3;
            _ImageBadge.sprite = SpriteBadge3;
        }
        else
        {
            _BadgePanel.SetActive(false);
            _TextNumber.color = ColorNormalTextNumber;
            _OutLineTextNumber.enabled=false;
        }

        // The avatar arrives through a coroutine callback, so the previous row's face stays
        // visible until the new sprite has loaded. The coroutine runs on this component, so it
        // stops if the object is disabled before then.
        StartCoroutine(ResourceManager.Instance.GetSprite("botprofileimages", mLBData.PLAYER_AVATAR_URL, (Sprite sp) => {
            _ImageFace.sprite = sp;
        }));

        _Textcoin.text = mLBData.COINS.ToString();
        _TextName.text = mLBData.PLAYER_NAME;
    }

    public void CloseScreen()
    {
        _RefUiResaurant.mRefGame._TopBar.gameObject.SetActive(true);
       
        // Both branches move the camera back to the previous screen; only a return to the user's
        // restaurant also asks RestaurantManager to reset after the leaderboard visit.
        if (_RefUiResaurant.mRefGame._CameraController._PrevScreenType == ProfileManager.ScreenType.UserRestaurant)
        {
             _RefUiResaurant.mRefGame._CameraController.MoveCamera(_RefUiResaurant.mRefGame._CameraController._PrevScreenType);

            RestaurantManager.Instance.ResetAfterLeadeBoardRsto();
        }
        else
        {
            _RefUiResaurant.mRefGame._CameraController.MoveCamera(_RefUiResaurant.mRefGame._CameraController._PrevScreenType);
        }        
    }
}
