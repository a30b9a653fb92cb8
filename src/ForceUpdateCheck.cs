/*
 * Blocks play when the stored minimum version is higher than this build's _Version. It shows an
 * update popup with no close button, and the popup's button opens the store page for _packageID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForceUpdateCheck : MonoBehaviour
{

    public string _packageID = "com.examplestudio.examplegame";
    public string _iOSAppID = string.Empty;

    public float _Version = 5;

    public bool CheckVersion()
    {
        // GetFloat returns 0 when REQ_VERSION was never stored, so the check passes. A stored
        // value of 6 against _Version 5 shows the popup and returns false.
        float requiredVersion = PlayerPrefs.GetFloat("REQ_VERSION");

        if (requiredVersion > _Version)
        {
            StartCoroutine(ShowUpdatePopUp());
            return false;//popup ui
        } else
        {
            return true;
        }


    }

    IEnumerator ShowUpdatePopUp()
    {
        GenericPopup lPopup = PopupManager.Instance.ShowPopup("GenericPopup", "UPDATE", "New update available, please update", OnButtonPress);
        lPopup.HideCloseButton();
        SwitchImages.LoadingFinished = null;
        yield break;
    }

    void OnButtonPress(int aButtonID)
    {
        Application.OpenURL("market://details?id=" + _packageID);
    }

}
