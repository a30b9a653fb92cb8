/*
 * Routes GameSparks script messages by extension code into profile, spin and daily-spin updates,
 * once RegisterMessages has installed the listener. Each handled code updates profile data from
 * the message JSON and then fires any related callbacks. Update adds a keyboard shortcut that
 * fetches and logs the pending message list.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

public class GSMsgHandler : MonoBehaviour
{
    /// <summary>
    /// Runs each frame; releasing M requests and logs up to ten messages.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.M))
        {
            GetMessagesList();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
        }

    }

    public void RegisterMessages()
    {
        // Assigning Listener replaces any earlier listener, so calling this twice still leaves a
        // single handler.
        ScriptMessage.Listener = (message) => 
        {
            GSData data = message.Data;
            string extCode = message.ExtCode;
            string messageId = message.MessageId;
            string title = message.Title;

            ReadAndParseMessage(extCode, data, title, messageId);
        };
    }

    /// <summary>
    /// CompareOrdinal is exact and case-sensitive; a null or unmatched extCode matches no branch
    /// and the message is ignored.
    /// </summary>
    public void ReadAndParseMessage(string extCode, GSData data, string title = null, string aMessageId = null)
    {
        if (string.CompareOrdinal(extCode, "MSG_WALLET") == 0)
        {
            // The wallet is updated before the coin and shield callbacks run, so their listeners
            // see the new values.
            ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(data.JSON, false);
            if (ProfileManager._CoinUpdate != null)
                ProfileManager._CoinUpdate();
            if (ProfileManager._ShieldUpdate != null)
                ProfileManager._ShieldUpdate();

            // The same JSON also refreshes script data before the spin timer is handled.
            ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields(data.JSON);
            SpinController.Instance.HandleTimerFinished();
        }
        else if (string.CompareOrdinal(extCode, "MSG_PET_TIMER") == 0)
        {
            // Only pet timer messages are dismissed here; if no id was passed, aMessageId is null.
            ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(data.JSON);
            DismissMessage(aMessageId);
        }
        else if(string.CompareOrdinal(extCode, "ATTACK_MESSAGE") == 0)
        {
            // Dish details are skipped while a level is complete, but the raid details are still
            // recorded.
            if(!RestaurantManager.Instance._IsLevelComplete)
            {
                ProfileManager.Instance._UserProfile._UserScriptData.UpdateDishDetails(data.JSON);
            }
            ProfileManager.Instance._UserProfile._UserScriptData.AddAttackRaidDetails(data);   
        }
        else if (string.CompareOrdinal(extCode, "MSG_DAILY_REGEN") == 0)
        {
            ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields(data.JSON);
            // The null check avoids invoking the static callback when nothing has subscribed.
            if(DailySpinController._FreeSpinRefilled != null)
            {
                DailySpinController._FreeSpinRefilled();
            }
            
        }
    }

    private static Action<ListMessageResponse> eventListMessagesSuccess;
    public void GetMessagesList()
    {
        // Asks for at most ten messages; the results are only logged, not stored or returned.
        new ListMessageRequest()
        .SetEntryCount(10)
        .Send((response) => {
            List<GSData> dataList = new List<GSData>();
            foreach (GSData message in response.MessageList)
            {
                dataList.Add(message);
                Debug.Log("messageList : " + message.GetString("extCode"));
            }
            Debug.Log("messageList COUNT : " + dataList.Count);
        });
    }

    void DismissMessage(string aID)
    {
        // The response callback is empty, so dismissal failures go unreported.
        new DismissMessageRequest()
        .SetMessageId(aID)
        .Send((response) => {
        });
    }

    private static Action<DismissMessageResponse> messageDismissed;
}
