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
        float aVersion = PlayerPrefs.GetFloat("REQ_VERSION");

        float version = _Version;

        if (aVersion > version)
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

        yield break;
    }

    void OnButtonPress(int aButtonID)
    {
    }

}
