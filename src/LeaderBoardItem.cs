/*
 * Fills one leaderboard row from a Leaderboard.LBData entry: the rank number with top-three badge
 * colours, the face sprite, the self highlight, the upgrade or star text, the reward coins and a
 * rank-change marker. SetInfo writes RANK, and for the device player a name suffix, back into the
 * shared entry. It returns aIndex only when an entry without a Facebook id matches the device id,
 * and -1 otherwise. The movement marker reads the previous rank from
 * ProfileManager.lbPlayerPositions, which the caller fills before each call. ShowRestaurantOfItem
 * uses the index and entry kept by the last SetInfo to load that player's restaurant theme, then
 * moves the camera and hides the popup.
 */
using GameSparks.Api.Requests;
using I2.Loc;
using Mango;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardItem : MonoBehaviour {
    public Text _TextNumber;
    public Outline _OutLineTextNumber;
    public Image _ImageBadge;

    public Image _ImageFace;
    public Image _ImageSelfTag;
    public Text _TextName;
    public Text _TextUpgrades;
    public Text _TextStar;
    public Text _TextUpdatePosition;
    public Image _ImageUpArrow;
    public Image _ImageDownArrow;
    public GameObject _BadgePanel;

    public Sprite SpriteBadge1;
    public Sprite SpriteBadge2;
    public Sprite SpriteBadge3;
    public Color ColorNormalTextNumber;
    public Color ColorMeTextNumber;
    public Color ColorTextNumber1;
    public Color ColorTextNumber2;
    public Color ColorTextNumber3;
    public Color ColorOutlineTextNumber1;
    public Color ColorOutlineTextNumber2;
    public Color ColorOutlineTextNumber3;

    public Color ColorNormalBG;
    public Color ColorSelfBG;

    /// <summary>
    /// Kept from the last SetInfo for ShowRestaurant; mLBData stays null until SetInfo runs, so the
    /// restaurant button needs a filled row.
    /// </summary>
    private Leaderboard.LBData mLBData = null;
    private int mIndex = 0;

    /// <summary>
    /// Rank is the list position plus one, so the list must arrive already sorted. The coin reward
    /// is read at RANK - 1 from _LeagueCompletionRewards, so that list needs at least as many
    /// entries as there are rows; for example aIndex 0 gives RANK 1 and reward element 0.
    /// </summary>
    public int SetInfo(int aIndex, Leaderboard.LBData aLBData) {
        int myIndex = -1;
        mIndex = aIndex;
        mLBData = aLBData;
        aLBData.RANK = aIndex + 1;
        _TextNumber.text = aLBData.RANK.ToString();
        // A reused row may carry the badge panel and outline that a rank above 3 turned off.
        _BadgePanel.SetActive(true);
        _OutLineTextNumber.enabled = true;
        if (aLBData.RANK == 1) {
            _TextNumber.color = ColorTextNumber1;
            _OutLineTextNumber.effectColor = ColorOutlineTextNumber1;
            _ImageBadge.sprite = SpriteBadge1;
        }
        else if (aLBData.RANK == 2) {
            _TextNumber.color = ColorTextNumber2;
            _OutLineTextNumber.effectColor = ColorOutlineTextNumber2;
            _ImageBadge.sprite = SpriteBadge2;
        }
        else if (aLBData.RANK == 3) {
            _TextNumber.color = ColorTextNumber3;
            _OutLineTextNumber.effectColor = ColorOutlineTextNumber3;
            _ImageBadge.sprite = SpriteBadge3;
        }
        else {
            _BadgePanel.SetActive(false);
            _TextNumber.color = ColorNormalTextNumber;
            _OutLineTextNumber.enabled = false;
        }
        // For entries with a Facebook id, the signed-in user gets the cached profile picture and
        // the self highlight. Anyone else gets a picture from the FB_IMG data if present, or one
        // requested from Facebook if not; both arrive later through a callback. Self detection in
        // this branch never sets myIndex.
        if (string.IsNullOrEmpty(aLBData.FB_ID) == false) {
            if (aLBData.FB_ID == FBHandler.Instance._UserId) {
                Debug.Log("LOGGED IN USER - " + aLBData.PLAYER_NAME);
                _ImageFace.sprite = FBHandler.Instance._UserProfilePic;
                SetSelfTag(aLBData);
                
            }
            else {
                if (string.IsNullOrEmpty(aLBData.FB_IMG) == false) {
                    ImageConverter.GetTextureFromByteArray(aLBData.FB_IMG, delegate (Sprite s) {
                        Debug.Log("LB USER - Loading image from GS - " + aLBData.PLAYER_NAME);
                        _ImageFace.sprite = s;
                    });
                }
                else {
                    FBHandler.Instance.fbWrapper.GetFriendProfilePicFromFB(aLBData.FB_ID, delegate (Sprite s) {
                        Debug.Log("LB USER - Loading image from FB - " + aLBData.PLAYER_NAME);
                        _ImageFace.sprite = s;
                    });
                }
                // Clears the highlight, since a pooled row may have been a self row in an earlier
                // fill.
                transform.localScale = Vector3.one;
                GetComponent<Image>().color = ColorNormalBG;
                if (_ImageSelfTag != null) {
                    _ImageSelfTag.enabled = false;
                }
            }
        }
        else {
            // Entries without a Facebook id load their face by PLAYER_AVATAR_URL from the bot
            // image set. StartCoroutine cannot run on an inactive object, so an inactive row keeps
            // its previous sprite.
            if (gameObject.activeInHierarchy) {
                StartCoroutine(
                ResourceManager.Instance.GetSprite(
                    "botprofileimages",
                    aLBData.PLAYER_AVATAR_URL,
                    (Sprite sp) => {
                        _ImageFace.sprite = sp;
                    }
                    )
                );
            }
            // A device-id match is the only case that reports the row index back to the caller.
            if (aLBData.PLAYER_ID == GSHelper.Instance._DeviceId) {
                myIndex = aIndex;
                // The suffix is written into the shared data, once: a further call on the same
                // entry keeps the name as it is.
                if (aLBData.PLAYER_NAME == null || aLBData.PLAYER_NAME.EndsWith(" (ME)") == false) {
                    aLBData.PLAYER_NAME = aLBData.PLAYER_NAME + " (ME)";
                }
                SetSelfTag(aLBData);
            }
            else {
                transform.localScale = Vector3.one;
                GetComponent<Image>().color = ColorNormalBG;
                if (_ImageSelfTag != null) {
                    _ImageSelfTag.enabled = false;
                }
            }
        }
        // League rows show Complete for players above the user's level. Otherwise they show
        // upgrades against a cap of 15 at level 1, 20 at levels 2 to 5 and 25 from level 6, so
        // level 3 with 7 upgrades shows 7/20. Other board types show the star count.
        if (Leaderboard.Instance._CurrentSelectedLBType == Leaderboard.LBType.League) {
            if (aLBData.PLAYER_LEVEL > ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel) {
                _TextUpgrades.text = "Complete";
            }
            else {
                string strLevel = "";
                if (aLBData.PLAYER_LEVEL < 6) {
                    if (aLBData.PLAYER_LEVEL == 1) {
                        strLevel = "/15";
                    }
                    else {
                        strLevel = "/20";
                    }
                }
                else {
                    strLevel = "/25";
                }
                _TextUpgrades.text = aLBData.UPGRADES.ToString() + strLevel;
            }
        }
        else {
            _TextUpgrades.text = aLBData.STARS.ToString();
        }
        _TextName.text = aLBData.PLAYER_NAME;
        _TextStar.text = GameUtility.FormatLongNumber(ProfileManager.Instance._UserProfile._UserLoginData._LeagueCompletionRewards[aLBData.RANK - 1].Coins);
        int currentPosition = aLBData.RANK;
        int prevPosition = 0;
        // A missing id leaves prevPosition at 0, which would read as a drop; SetLeaderBoardInfo
        // adds every id before calling. Stored 5 and now 3 gives +2 with the up arrow; stored 3
        // and now 5 gives -2 with the down arrow; equal ranks show = and no arrow.
        ProfileManager.Instance.lbPlayerPositions.TryGetValue(aLBData.PLAYER_ID, out prevPosition);
        int updatePosition = 0;
        updatePosition = prevPosition - currentPosition;
        if (updatePosition > 0) {
            _TextUpdatePosition.text = "<color=green>+" + updatePosition + "</color>";
            _ImageUpArrow.gameObject.SetActive(true);
            _ImageDownArrow.gameObject.SetActive(false);
        }
        else if (updatePosition < 0) {
            // Negated so the magnitude follows the explicit minus sign.
            _TextUpdatePosition.text = "<color=red>-" + -updatePosition + "</color>";
            _ImageUpArrow.gameObject.SetActive(false);
            _ImageDownArrow.gameObject.SetActive(true);
        }
        else {
            _TextUpdatePosition.text = "<color=blue>=</color>";
            _ImageUpArrow.gameObject.SetActive(false);
            _ImageDownArrow.gameObject.SetActive(false);
        }
        return myIndex;
    }

    /// <summary>
    /// Applies the self background colour and the 5% width. The tag and the self number colour
    /// apply only from rank 4 down, so a top-three self row keeps its badge colours. Both callers
    /// pass the entry, which is read whenever _ImageSelfTag is set.
    /// </summary>
    private void SetSelfTag(Leaderboard.LBData aLBData = null) {
        // Widens the row by 5% from its normal scale, so calling this again keeps the same width.
        transform.localScale = Vector3.one;
        transform.localScale = new Vector3(transform.localScale.x * 1.05f, transform.localScale.y, transform.localScale.z);
        GetComponent<Image>().color = ColorSelfBG;
        if (_ImageSelfTag != null && aLBData.RANK > 3) {
            _ImageSelfTag.enabled = true;
            _TextNumber.color = ColorMeTextNumber;
        }
        else if (_ImageSelfTag != null) {
            _ImageSelfTag.enabled = false;
        }
    }

    /// <summary>
    /// Button entry point; it runs as a coroutine on this row, so the row must be active.
    /// </summary>
    public void ShowRestaurantOfItem() {
        StartCoroutine(ShowRestaurant());
    }

    IEnumerator ShowRestaurant() {
        Leaderboard.Instance._CurrentSelectedRestoIndex = mIndex;
        // Requests the opponent theme for this entry's player level; the result is awaited below.
        ProfileManager.Instance.AssignEnemyThemeData(ProfileManager.ScreenType.LeaderBoardRestaurant, mLBData.PLAYER_LEVEL);
        Debug.Log("AssignAttackThemeData");
        // Polls every frame until theme data exists; if it never arrives, the coroutine never
        // finishes and the camera stays where it is.
        yield return new WaitUntil(delegate () {
            return ProfileManager.Instance._LeaderBoardThemeData != null;
        });
        Debug.Log("Assigned AttackThemeData");
        CameraController cc = FindObjectOfType<CameraController>();
        // Both paths move the camera; coming from the user's own restaurant also resets
        // RestaurantManager for the leaderboard view.
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant) {
            cc.MoveCamera(ProfileManager.ScreenType.LeaderBoardRestaurant);
            RestaurantManager.Instance.ResetOnLeadeBoardRsto();
        }
        else {
            cc.MoveCamera(ProfileManager.ScreenType.LeaderBoardRestaurant);
        }
        PopupManager.Instance.Hide(true);
    }
}
