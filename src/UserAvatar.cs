/*
 * Each time the object is enabled, it fills in the player's name and avatar. When FBHandler
 * reports a login, its picture and first name are used. Otherwise the avatar is loaded from
 * botprofileimages using the profile's avatar URL. The name comes from the profile once FTUE is
 * complete, and is "YOU" before that.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Set User Name and Avatar
/// </summary>
public class UserAvatar : MonoBehaviour {
    #region Private Variables
    [SerializeField] private Image userAvatarImage;
    [SerializeField] private Text userNameText;
    #endregion
    #region Unity Functions
    /// <summary>
    /// onEnable
    /// </summary>
    void OnEnable () { SetInfo (); }
    #endregion
    #region Private Functions
    /// <summary>
    /// SetInfo
    /// </summary>
    private void SetInfo () {

        string playerName = "YOU";

        if (ProfileManager.Instance._IsFTUEComplete)
            playerName = ProfileManager.Instance._UserProfile._UserScriptData._PlayerName;

        if (FBHandler.Instance._IsLoggedIn) {
            userAvatarImage.sprite = FBHandler.Instance._UserProfilePic;
            playerName = FBHandler.Instance._UserFirstName;
        } else {
            string url = ProfileManager.Instance._UserProfile._UserScriptData._PlayerAvatarURL;
            // An empty or null URL falls back to the ProfileImage1 entry.
            if (string.IsNullOrEmpty (url))
                url = "ProfileImage1";
            // The sprite is set in the callback, which can run after SetInfo has returned and set
            // the name.
            StartCoroutine (ResourceManager.Instance.GetSprite ("botprofileimages", url, (sp) => {
                userAvatarImage.sprite = sp;
            }));
        }

        userNameText.text = playerName;
    }
    #endregion
}
