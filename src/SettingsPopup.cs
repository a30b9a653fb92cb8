using UnityEngine.UI;

/// <summary>
/// Sound and music volumes (kept by SoundManager in PlayerPrefs) and the Facebook login / logout.
/// The menu ignores its results, so the popup closes itself on result 0. The scene wires the
/// sliders to OnSoundVolumeChanged / OnMusicVolumeChanged and the Facebook button to
/// OnFacebookTapped.
/// </summary>
public class SettingsPopup : GenericPopup
{
    public Slider _SliderSound;
    public Slider _SliderMusic;
    public Text _TextFacebook;

    void OnEnable()
    {
        _SliderSound.value = SoundManager.Instance.pSoundVolume;
        _SliderMusic.value = SoundManager.Instance.pMusicVolume;
        _TextFacebook.text = FBHandler.Instance._IsLoggedIn ? "LOGOUT" : "LOGIN";
    }

    public void OnSoundVolumeChanged(float aVolume)
    {
        SoundManager.Instance.SetSoundVolume(aVolume);
    }

    public void OnMusicVolumeChanged(float aVolume)
    {
        SoundManager.Instance.SetMusicVolume(aVolume);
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
