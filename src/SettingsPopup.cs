using UnityEngine.UI;

/// <summary>
/// Settings: the Facebook login / logout. The menu ignores its results, so the popup closes itself
/// on result 0. The scene wires the Facebook button to OnFacebookTapped.
/// </summary>
public class SettingsPopup : GenericPopup
{
    public Text _TextFacebook;

    void OnEnable()
    {
        _TextFacebook.text = FBHandler.Instance._IsLoggedIn ? "LOGOUT" : "LOGIN";
    }

    public void OnFacebookTapped()
    {
        if (FBHandler.Instance._IsLoggedIn)
        {
            FBHandler.Instance.FBLogout();
        }
        else
        {
            FBHandler.Instance.FBLogin();
        }
        PopupManager.Instance.Hide();
    }

    public override void OnButtonTapped(int aResult)
    {
        base.OnButtonTapped(aResult);
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
    }
}
