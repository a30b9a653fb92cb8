/*
 * Shows this panel on launch until the FirstTimeLaunch flag is set. The OK button sets the flag
 * and hides the panel, and the Login button calls FBHandler.FBLogin.
 */
using UnityEngine;

public class CSLoginHandler : MonoBehaviour {

    public static CSLoginHandler Instance;
    private void Awake () {
        Instance = this;

        gameObject.SetActive (false);

        // Pressing Login alone leaves the flag at 0, so the panel returns on the next launch.
        if (PlayerPrefs.GetInt ("FirstTimeLaunch", 0) == 0)
            gameObject.SetActive (true);
    }

    //Login button 

    public void OnButtonClick (int i) {
        //i == 0, Login
        //i == 1, OK

        if (i == 0) {
            FBHandler.Instance.FBLogin ();
        }
        if (i == 1) {
            SetLoginCanvasDeactive ();
        }
    }

    public void SetLoginCanvasDeactive () {
        PlayerPrefs.SetInt ("FirstTimeLaunch", 1);
        gameObject.SetActive (false);

    }

}
