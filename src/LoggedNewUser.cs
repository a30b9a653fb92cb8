/*
 * In Start, registers a GameSparks session-terminated listener that shows a popup whose button
 * quits the application. While the object is enabled, it listens for GSHelper's new-user event. On
 * that event, it waits until theme order data, script data and wallet are loaded, then logs a
 * start analytics event. It then gives the player a guest name and a random avatar on the server,
 * and copies both into the local profile when the response has no errors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using GameSparks.Api.Messages;

public class LoggedNewUser : MonoBehaviour
{
    void Start ()
    {
        SessionTerminatedMessage.Listener = (message) => {
            Debug.LogError("SESSION TERMINATED");

            GenericPopup gp = PopupManager.Instance.ShowPopup("GenericPopup", 
            I2Utility.Instance.GetTermValue("TITLE_SESSION_TERMINATED"), 
            I2Utility.Instance.GetTermValue("DES_SESSION_TERMINATED"), (aResult)=>{

                Application.Quit();
            }, true);

            gp.SetButtonText("QUIT");

            
        };
	}
	void Update()
    {
		
	}

    void OnEnable() {
        // Paired with the removal in OnDisable, so a disabled object receives no new-user events.
        GSHelper._LoggedNewUserEvent += LoggedNewUserEvent;
    }

    void OnDisable() {
        GSHelper._LoggedNewUserEvent -= LoggedNewUserEvent;
    }

    public void LoggedNewUserEvent() {
        StartCoroutine(WaitTillLoadData());
    }
    IEnumerator WaitTillLoadData() {
        yield return new WaitUntil(() => StaticGameData.Instance.ThemeorderDataDone
        && ProfileManager.Instance._UserProfile._UserScriptData != null
        && ProfileManager.Instance._UserProfile._UserWallet != null);

        // Uses pLevel - 1 as an index into _ThemeOrderDataList, so pLevel must be at least 1.
        AnalyticsCheck.Instance.LogEvent("Resturant_Start", ProfileManager.Instance.pLevel.ToString() + "." + StaticGameData.Instance._ThemeOrderDataList[ProfileManager.Instance.pLevel - 1], string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, ProfileManager.Instance.pCoin.ToString(), ProfileManager.Instance.pSpins.ToString(), ProfileManager.Instance.pStar.ToString(), ProfileManager.Instance.pShield.ToString(), ProfileManager.Instance.pRank.ToString());

        // The int upper bound is exclusive, so the avatar number is 1 to 10.
        int random = UnityEngine.Random.Range(1,11);
        string playerName = "Guest_";
        // Appends the last four characters of the device ID, so an ID ending in "a1b2" gives
        // "Guest_a1b2"; the ID needs at least four characters.
        playerName += GSHelper.Instance._DeviceId.Substring(GSHelper.Instance._DeviceId.Length - 4);
        
        GSHelper.Instance.UpdatePlayerAvatar(playerName,"ProfileImage" + random,(GameSparks.Api.Responses.LogEventResponse response)=>
            {
                // The local profile changes only after the server accepts the update.
                if(!response.HasErrors)
                {
                    ProfileManager.Instance._UserProfile._UserScriptData._PlayerName = playerName;
                    ProfileManager.Instance._UserProfile._UserScriptData._PlayerAvatarURL = "ProfileImage" + random;
                }
            });
    }
}
