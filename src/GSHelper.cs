/*
 * Connects the game to the GameSparks backend and keeps the data it returns. Start waits for the
 * service, then logs in through Facebook if FBHandler already reports a login, or else by device
 * id. Both paths end in the device success handler, which copies the login script data into the
 * public lists and fields that other managers read. Each gameplay request (dish upgrade, spin
 * payout, chest purchase, pet actions, leaderboards) is sent as an event key with attributes. Its
 * callback pushes the returned data into ProfileManager's profile, the static card events and
 * analytics, then calls the caller's callback. On a successful login _IsLoggedIn is set,
 * OnGSLoginEvent is raised and messages are registered, so code should wait for that event before
 * it relies on the stored lists.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Pathfinding.Serialization.JsonFx;


/// <summary>
/// Singleton MonoBehaviour that persists across scenes; other classes reach it through Instance and
/// subscribe to its static events.
/// </summary>
public class GSHelper : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance; any later copy destroys itself, so this always refers to
    /// the surviving object.
    /// </summary>
    public static GSHelper Instance { get; private set; }

   

    /// <summary>
    /// Awake resets this to false whatever the inspector holds.
    /// </summary>
    public bool _IsFakeDeviceID;
    public string _FakeDeviceID = "FakeDeviceID";


    public FakeOS _FakeDeviceOS;
    /// <summary>
    /// RegisterMessages is called on this after every successful login, so it must be assigned
    /// before login completes.
    /// </summary>
    public GSMsgHandler _MsgHandler;

    /// <summary>
    /// False until the first authentication answer; set true by the success handler and false by
    /// the device failure handler.
    /// </summary>
    [HideInInspector]
    public bool _IsLoggedIn;

    /// <summary>
    /// Amount debited by ReduceCoins.
    /// </summary>
    [HideInInspector]
    public int _TestIncreaseCoinsValue = 1000000000;

    /// <summary>
    /// Holds "user" until a login succeeds and replaces it with the backend user id. Start reads it
    /// before any login answer, so sessionId uses the value held at that moment.
    /// </summary>
    [HideInInspector]
    public string _DeviceId = "user";

    /// <summary>
    /// Replaced wholesale from the login script data. It can become null when the key is absent, as
    /// the null checks on the same lookups elsewhere show.
    /// </summary>
    public List<GSData> SpinRewardValue = new List<GSData>();

    public List<GSData> DishInfo = new List<GSData>();

    /// <summary>
    /// Refreshed at login, and again after each dish upgrade together with RevengeDetails.
    /// </summary>
    public List<GSData> AttackRaidDetails = new List<GSData>();

    public List<GSData> _PreDefinedList = new List<GSData>();

    public List<GSData> RevengeDetails = new List<GSData>();

    /// <summary>
    /// Raw FORCED_FTUE_STEPS object from login; _fSteps holds the same data deserialized into a
    /// typed object.
    /// </summary>
    public GSData _FTUESteps { get; private set; }

    public GSData _FeatureUnlocks { get; private set; }

    /// <summary>
    /// Set at login and replaced when a dish upgrade returns league completion rewards.
    /// </summary>
    public List<GSData> _LeagueCompletionRewards { get; private set; }

    public List<GSData> _ReturningBonusData = new List<GSData>();
    public Mango.FTUESteps _fSteps;
    /// <summary>
    /// Raised with the CARD_DATA list when login, dish upgrade, spin payout or chest purchase
    /// returns a non-empty one; subscribers must be attached before those answers arrive.
    /// </summary>
    public static event Action<List<GSData>> OnCardDataReceived;
    /// <summary>
    /// Raised with CARDS_REWARD only by dish upgrade and chest purchase, and only when that list is
    /// non-empty.
    /// </summary>
    public static event Action<List<GSData>> OnCardRewardDataReceived;

    /// <summary>
    /// The bool is true from the success handler and false from the device failure handler. Because
    /// this is a public static field, assigning it with = drops other listeners, while += adds one.
    /// </summary>
    public static UnityAction<AuthenticationResponse, bool> OnGSLoginEvent = null;
    /// <summary>
    /// Invoked only for new players, before their card data is dispatched.
    /// </summary>
    public static UnityAction _LoggedNewUserEvent;

	public static UnityAction OnLevelUpgrade;

    #region LOCALVALUES

    /// <summary>
    /// LAST_LEVEL from login, or 10 when the key is absent.
    /// </summary>
    public int lastLevel;
    /// <summary>
    /// DISH_STATUS from login, or -1 when the key is absent.
    /// </summary>
    public int dishStatus;
    /// <summary>
    /// Device id followed by the current epoch time as text; for example "user" and 12345 give
    /// "user12345".
    /// </summary>
    public string sessionId;
    /// <summary>
    /// Launch counter kept in PlayerPrefs; see Start.
    /// </summary>
    public int sessionRank;

    #endregion
    #region INITIALIZE
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Enforces a single instance: the first one survives scene loads and any later one is removed.
    /// </summary>
    void Awake()
	{
        _IsFakeDeviceID = false;

        if (Instance == null)
        {
            //If Instance is null, Set Instance to this class
            Instance = this;
            //To Persist game object accross scenes
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // Destroys the whole duplicate game object, including any other components on it.
            Destroy(this.gameObject);
        }
    }

    void Start()
	{
        // The coroutine waits for the service, so login starts later and the lines below run
        // first.
        StartCoroutine(Init());
        sessionId = _DeviceId + GameUtility.CurrentEpochTime().ToString();
        // Reads the stored count (1 if none), pre-increments it and saves it back. A first launch
        // reads 1, uses 2 and stores 2; the next launch reads 2 and uses 3.
        sessionRank = PlayerPrefs.GetInt("sessionRank", 1);
        PlayerPrefs.SetInt("sessionRank", ++sessionRank);
    }
    /// <summary>
    /// Keyboard shortcuts checked each frame: L sends an avatar update with the name "ABC" and an
    /// empty URL, S opens the store, and A and P do nothing. GetKeyUp fires once per key release.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.A))
        {
        }
        else if (Input.GetKeyUp(KeyCode.P))
        {
        }
        else if (Input.GetKeyUp(KeyCode.L))
        {
            // The avatar response is ignored.
            UpdatePlayerAvatar("ABC", string.Empty, (response) => {
                return;
            });
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            CameraController.Instance._RefUiMenu.ShowStore();
        }
    }

    public IEnumerator Init()
    {
		// Yields every frame until the SDK reports that it is available.
		yield return new WaitUntil(() => GS.Available);

        // Chooses the Facebook path only if FBHandler reports a login at this moment. Otherwise
        // the anonymous device login is used.
        if (FBHandler.Instance._IsLoggedIn)
        {
            Debug.LogWarning("<color=blue>RegisterAndAuthenticateFBUser</color>");
            RegisterAndAuthenticateFBUser();
        }
        else
        {
            Debug.LogWarning("<color=blue>RegisterAndAuthenticateDevice</color>");
            RegisterAndAuthenticateDevice();
        }
    }
    #endregion

    #region DEVICE LOGIN / AUTH

    /// <summary>
    /// Logs the start of a guest login to both analytics services, then sends an anonymous device
    /// authentication.
    /// </summary>
    public void RegisterAndAuthenticateDevice()
	{
		AnalyticsCheck.Instance.LogEvent("Guest Login", "Process_Start", "NA", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		FireBaseAnalytics.Instance.AnalyticsEvent("Guest Login");
        new DeviceAuthenticationRequest().Send(RegisterDeviceSuccessCallback, RegisterDeviceFailCallback);
	}

	/// <summary>
	/// Central login handler. The Facebook success handler also calls it, so both login paths fill
	/// the same state in the same order.
	/// </summary>
	private void RegisterDeviceSuccessCallback(AuthenticationResponse aResponse)
	{
        Debug.Log("<color=green> Device - LoginSuccess | UserId : " + aResponse.UserId + "</color>");

        // From here on, _DeviceId holds the backend user id, which is also saved under K_DEVICEID
        // below.
        _DeviceId = aResponse.UserId;

        // The guest sync event is skipped when Facebook is logged in, because a Facebook login
        // also reaches this handler.
        if(!FBHandler.Instance._IsLoggedIn)
		    AnalyticsCheck.Instance.LogEvent("Guest Login", "Sync_Successful", _DeviceId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);


        // Returning players only get their card data forwarded. New players first trigger
        // _LoggedNewUserEvent. In both cases CARD_DATA is dispatched only when it is non-empty and
        // has a subscriber.
        if (!aResponse.NewPlayer.Value)
		{
			Debug.Log("<color=orange>OLD PLAYER</color>");

            List<GSData> cardData = aResponse.ScriptData.GetGSDataList("CARD_DATA");
            if(cardData!=null && cardData.Count > 0 && OnCardDataReceived!=null)
			    OnCardDataReceived(cardData);
		}
		else
		{
			if(_LoggedNewUserEvent!=null)
				_LoggedNewUserEvent();
			
            List<GSData> reward = aResponse.ScriptData.GetGSDataList("CARD_DATA");
			if (reward != null && reward.Count > 0 && OnCardDataReceived!=null)
				OnCardDataReceived(reward);

			Debug.Log("<color=green>NEW PLAYER</color>");
        }

        // Each assignment below replaces the previous value outright, with null when the key is
        // missing; nothing is merged.
        SpinRewardValue = aResponse.ScriptData.GetGSDataList("SpinRewardValue");

        DishInfo = aResponse.ScriptData.GetGSDataList("DISH_INFO");

        AttackRaidDetails = aResponse.ScriptData.GetGSDataList("AttackRaidData");

        RevengeDetails = aResponse.ScriptData.GetGSDataList("REVENGE_HISTORY");

        _PreDefinedList = aResponse.ScriptData.GetGSDataList("ATTACKABLE_BOTS_LIST");

        _ReturningBonusData = aResponse.ScriptData.GetGSDataList("RETURNING_BONUS");

        _FTUESteps = aResponse.ScriptData.GetGSData("FORCED_FTUE_STEPS");

        _FeatureUnlocks = aResponse.ScriptData.GetGSData("FeatureUnlocks");

        _LeagueCompletionRewards = aResponse.ScriptData.GetGSDataList("LEAGUE_REWARDS_DATA");

        // ?? supplies the fallback when the key is absent; a response without LAST_LEVEL leaves
        // lastLevel at 10.
        lastLevel = aResponse.ScriptData.GetInt("LAST_LEVEL") ?? 10;

        dishStatus = aResponse.ScriptData.GetInt("DISH_STATUS") ?? -1;

        // Parses the JSON text of FORCED_FTUE_STEPS with JsonFx into the typed steps object.
        _fSteps = JsonReader.Deserialize<Mango.FTUESteps>(aResponse.ScriptData.GetGSData("FORCED_FTUE_STEPS").JSON);
        
        // Each IAPProducts entry is parsed with Unity's JsonUtility into an IAPProduct. At login
        // the list goes to AddIAPProducts; a dish upgrade uses UpdateProductsData instead. An
        // empty list is still passed on.
        List<GSData> IAPProductsData = aResponse.ScriptData.GetGSDataList("IAPProducts");
        if (IAPProductsData != null)
        {
            List<IAPProduct> IAPProductsList = new List<IAPProduct>();

            for (int i = 0; i < IAPProductsData.Count; i++)
            {
                string jsonData = IAPProductsData[i].JSON;
                IAPProductsList.Add((IAPProduct)JsonUtility.FromJson(jsonData, typeof(IAPProduct)));
            }
            IAPManager.Instance.AddIAPProducts(IAPProductsList);
        }

        PlayerPrefsPlus.SetString("K_DEVICEID", aResponse.UserId);

		// The flag is set before the event fires, so listeners already see the player as logged
		// in. Message registration runs last.
		_IsLoggedIn = true;

		if (OnGSLoginEvent != null)
		    OnGSLoginEvent(aResponse, true);
        
        // Runs on every successful login, so a later login in the same run calls it again.
        _MsgHandler.RegisterMessages();
    }

    /// <summary>
    /// Device login failure: logs the errors, clears the flag and reports false to listeners. No
    /// retry is made here.
    /// </summary>
    private void RegisterDeviceFailCallback(AuthenticationResponse aResponse)
	{
		Debug.Log("<color=red>Device - LoginFail : " + aResponse.Errors.JSON + "</color>");

		_IsLoggedIn = false;

		if (OnGSLoginEvent != null)
			OnGSLoginEvent(aResponse, false);
	}

    #endregion

    #region GET-PUT FB IMAGE
    // Sets the FBImage to Gamesparks
    public void SetFBImageToGS(string aImageData)
    {
        // Sends the image data as FB_IMG. The result is only logged, and no callback is reported
        // to the caller.
        new LogEventRequest().SetEventKey("SET_FB_IMAGE")
        .SetEventAttribute("FB_IMG", aImageData)
        .Send((response) => 
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                Debug.Log("SET_FB_IMAGE SUCCESS - " + response.JSONString);
            }
            return;
        });
    }

    // Gets the FBImage from Gamesparks
    public void GetFBImageFromGS(string aFbId, UnityAction<string> aCallBack)
    {
        // The callback runs only on success, with the FB_IMG string from the response. On an error
        // only the log is written and the caller is never called back.
        new LogEventRequest().SetEventKey("GET_FB_IMAGE")
        .SetEventAttribute("FB_ID", aFbId)
        .Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                string image = response.ScriptData.GetString("FB_IMG");
                if (aCallBack != null)
                {
                    aCallBack(image);
                }
            }
            return;
        });
    }
    #endregion

    #region GLOBAL METHODS

    /// <summary>
    /// Sends the dish id and status together with InteruptionHandler.UID. On success it applies
    /// every block of returned data to the profile before calling responseCallback; on error the
    /// callback is skipped.
    /// </summary>
    public void UpdgradeDish(int aDishId, int aDishStatus, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("UPGRADE_DISH")
        .SetEventAttribute("DISH_ID", aDishId)
        .SetEventAttribute("DISH_STATUS", aDishStatus)
        .SetEventAttribute("INTERUPT_UID", InteruptionHandler.UID)
        .Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
                // The build waits for an answer: the player is offered to send it again (InteruptionHandler).
                InteruptionHandler.Instance.ShowPopup();
            }
            else
            {
                // The first UPGRADE_RETURN entry updates the wallet, dish fields, dish details and
                // general fields, in that order. The wallet update passes true here, while the
                // other wallet updates in this class pass false.
                List<GSData> upgradeReturn = response.ScriptData.GetGSDataList("UPGRADE_RETURN");
                if (upgradeReturn != null && upgradeReturn.Count > 0)
                {
                    ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(upgradeReturn[0].JSON, true);
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateDishFields(upgradeReturn[0].JSON);
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateDishDetails(upgradeReturn[0].JSON);
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields(upgradeReturn[0].JSON);

                    // Advances the forced tutorial only while FTUE is incomplete and the current
                    // FTUE is forced.
                    if (!ProfileManager.Instance._IsFTUEComplete && FTUEManager.Instance.IsForcedFTUE())
                    {
                         FTUEManager.Instance.FTUEStepComplete();
                    }
                }

                // A non-empty REWARD_RETURN marks a completed level; everything in this block
                // handles that completion.
                List<GSData> rewardReturn = response.ScriptData.GetGSDataList("REWARD_RETURN");
                if (rewardReturn != null && rewardReturn.Count > 0)
                {
                    // The league is logged before and after UpdateFields, so the log shows the
                    // change that the reward data applies.
                    Debug.Log("<color=green>PREVIOUS LEAGUE >> : " + ProfileManager.Instance._UserProfile._UserScriptData._PlayerLeague + "</color>");
                    Debug.Log("<color=green>REWARD_RETURN : "+ rewardReturn[0].JSON +"</color>");

                    RestaurantManager.Instance._IsLevelComplete = true;

                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields(rewardReturn[0].JSON);
                    ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(rewardReturn[0].JSON, false);
                    Debug.Log("<color=green>NEW LEAGUE >> : " + ProfileManager.Instance._UserProfile._UserScriptData._PlayerLeague + "</color>");

                    // LEAGUE_REWARDS and LEVEL_REWARDS are deserialized with JsonFx into typed
                    // reward objects, which the logs and analytics below read.
                    ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards = JsonReader.Deserialize<PlayerLeagueRewards>(response.ScriptData.GetGSData("LEAGUE_REWARDS").JSON);
                    Debug.Log(">>> LEAGUE_REWARDS : Rank - " + ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Rank + " | Chest - " + ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Chest + " | Coins - " + ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Coins);

                    ProfileManager.Instance._UserProfile._UserScriptData._LevelRewards = JsonReader.Deserialize<PlayerLevelRewards>(response.ScriptData.GetGSData("LEVEL_REWARDS").JSON);
                    Debug.Log(">>> LEVEL_REWARDS : Spins - " + ProfileManager.Instance._UserProfile._UserScriptData._LevelRewards.Spins);

                    // Sets the wallet to the current coins minus the league coin reward; with
                    // pCoin 5000 and a reward of 1200, the wallet shows 3800.
                    ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins(ProfileManager.Instance.pCoin - ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Coins);

                    if (ProfileManager._CoinUpdate != null)
                        ProfileManager._CoinUpdate();

                    // Replaces the stored league rewards and hands the new list to the login data.
                    _LeagueCompletionRewards = response.ScriptData.GetGSDataList("LEAGUE_REWARDS_DATA");

                    ProfileManager.Instance._UserProfile._UserLoginData.OnLeagueCompletionRewardsDataReceived(_LeagueCompletionRewards);

                    // The label joins the level and the theme at index pLevel - 1, so level 3
                    // reads entry 2; pLevel must be at least 1 and within the list.
                    AnalyticsCheck.Instance.LogEvent("Resturant_Completed",
                        ProfileManager.Instance.pLevel.ToString() + "." + StaticGameData.Instance._ThemeOrderDataList[ProfileManager.Instance.pLevel - 1], 
                        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
                        "Source", ProfileManager.Instance.pCoin.ToString(), ProfileManager.Instance.pSpins.ToString(), ProfileManager.Instance.pStar.ToString(), 
                        ProfileManager.Instance.pShield.ToString(), ProfileManager.Instance.pRank.ToString());

                    // Reports the season rewards to Firebase: coins and chest from the league
                    // rewards, spins from the level rewards.
                    Dictionary<string, string> _LevelCompleteEventParams = FireBaseAnalytics.Instance.DefaultParams();
                    _LevelCompleteEventParams.Add("reward_name_1", "Coins");
                    _LevelCompleteEventParams.Add("reward_name_2", "Spins");
                    _LevelCompleteEventParams.Add("reward_name_3", "Chest");
                    _LevelCompleteEventParams.Add("quantity_1", string.Empty + ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Coins.ToString());
                    _LevelCompleteEventParams.Add("quantity_2", string.Empty + ProfileManager.Instance._UserProfile._UserScriptData._LevelRewards.Spins);
                    _LevelCompleteEventParams.Add("quantity_3", string.Empty + ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Chest);
                    _LevelCompleteEventParams.Add("type", "source");
                    FireBaseAnalytics.Instance.SendEvent("season_complete", _LevelCompleteEventParams);

                }

                // Card data first raises OnCardDataReceived, then refreshes the card set from
                // cardSetDataRef.
                List<GSData> cardData = response.ScriptData.GetGSDataList("CARD_DATA");
                if (cardData != null && cardData.Count > 0)
                {
                    Debug.Log("<color=green>Player Card Data Received</color>");
                    if (OnCardDataReceived != null)
                        OnCardDataReceived(cardData);

                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateCardSetData(ProfileManager.Instance._UserProfile.cardSetDataRef);
                }

                List<GSData> cardRewardData = response.ScriptData.GetGSDataList("CARDS_REWARD");
                if (cardRewardData != null && cardRewardData.Count > 0)
                {
                    Debug.Log("<color=green>Player Card Reward Data Received</color>");
                    if (OnCardRewardDataReceived != null)
                        OnCardRewardDataReceived(cardRewardData);

                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateCardRewardData(cardRewardData);
                }

                // DishInfo is replaced by the returned list and forwarded to the login data only
                // when it is non-empty.
                DishInfo = null;
                DishInfo = response.ScriptData.GetGSDataList("DISH_INFO");

                if (DishInfo != null && DishInfo.Count > 0)
                {
                    ProfileManager.Instance._UserProfile._UserLoginData.OnDishInfoReceived(DishInfo);
                }

                // Same parsing as at login, but existing products are updated through
                // UpdateProductsData.
                List<GSData> IAPProductsData = response.ScriptData.GetGSDataList("IAPProducts");
                if (IAPProductsData != null)
                {
                    List<IAPProduct> IAPProductsList = new List<IAPProduct>();

                    for (int i = 0; i < IAPProductsData.Count; i++)
                    {
                        string jsonData = IAPProductsData[i].JSON;
                        IAPProductsList.Add((IAPProduct)JsonUtility.FromJson(jsonData, typeof(IAPProduct)));
                    }
                    Debug.Log("IAPProductsList COUNT : " + IAPProductsList.Count);
                    IAPManager.Instance.UpdateProductsData (IAPProductsList);
                }

                // Both lists are replaced. The profile is updated only when raid data is present,
                // and RevengeDetails may be null at that point.
                AttackRaidDetails = response.ScriptData.GetGSDataList("AttackRaidData");
                RevengeDetails = response.ScriptData.GetGSDataList("REVENGE_HISTORY");
                if (AttackRaidDetails != null)
                {
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateAttackRaidDetails(AttackRaidDetails, RevengeDetails);
                }

                // The caller is notified last, after all profile updates above have been applied.
                responseCallback(response);
            }
            return;
        }, 10000);
    }

    public void UpdatePlayerAvatar(string aName, string aAvatarURL, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("UPDATE_PLAYER_AVATAR")
        .SetEventAttribute("PLAYERNAME", aName)
        .SetEventAttribute("PLAYERAVATARURL", aAvatarURL)
        .Send((response) =>
        {
            if (responseCallback != null)
                responseCallback(response);
            return;
        });
    }

    /// <summary>
    /// Sends the slot result, the multiplier and any attack or raid outcome. The defaults (0, empty
    /// id, -1 revenge id) describe a spin with no attack and no revenge.
    /// </summary>
    public void SpinPayout(string aOutput, int aMultiplier, int aAttackOutcome = 0, string aAttackUserId = "", int aAttackDishID = 0, int aRaidReward = 0, int aRevengeUID = -1, Action<LogEventResponse> responseCallback = null)
    {
        new LogEventRequest().SetEventKey("SPINPAYOUT").SetEventAttribute("SPINOUTPUT", aOutput).SetEventAttribute("SPINMULTIPLIER", aMultiplier)
        .SetEventAttribute("ATTACKOUTCOME", aAttackOutcome).SetEventAttribute("ATTACKEDUSERID", aAttackUserId).SetEventAttribute("ATTACK_DISH_ID", aAttackDishID)
        .SetEventAttribute("RAID_REWARD", aRaidReward).SetEventAttribute("REVENGE_UID", aRevengeUID)
        .SetEventAttribute("INTERUPT_UID", InteruptionHandler.UID)
        .Send((response) =>
       {
           if (!response.HasErrors)
           {
               // Applies the payout first. That method ends by calling
               // SpinController.OnSpinResponse, so the spin controller is notified before the card
               // and pet data below are applied.
               UpdatePayoutAfterSlotStop(response);
                
               List<GSData> cardData = response.ScriptData.GetGSDataList("CARD_DATA");
                if (cardData != null && cardData.Count > 0)
                {
                    if (OnCardDataReceived != null)
                        OnCardDataReceived(cardData);

                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateCardSetData(ProfileManager.Instance._UserProfile.cardSetDataRef);
                }


                List<GSData> cardRewardData = response.ScriptData.GetGSDataList("CARDS_REWARD");
                // This block runs whenever CARDS_REWARD is present, even as an empty list, unlike
                // the count checks used elsewhere.
                if (cardRewardData != null)
                {
                    // PET_DATA is applied to the profile, and the resulting PetDetails is queued
                    // in CardSetCompletion._PetRewards.
                    GSData petDetailsData = response.ScriptData.GetGSData("PET_DATA");
                    if (petDetailsData != null)
                    {
                        PetDetails petDetails = ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(petDetailsData.JSON);
                        CardSetCompletion.Instance._PetRewards.Add(petDetails);
                    }

                    //Update Spins, XP and Food details
                    List<GSData> rewardReturn = response.ScriptData.GetGSDataList("REWARD_RETURN");
                    int SpinsReward = 0;
                    int PetXpReward = 0;
                    int PetFoodReward = 0;
                    // The first REWARD_RETURN entry is parsed with MiniJSON into a dictionary, and
                    // each of the three keys is optional. A present value goes through ToString
                    // and int.Parse, so a number 5 becomes "5" and then 5, and it is queued in the
                    // matching CardSetCompletion list.
                    if (rewardReturn != null && cardRewardData != null)
                    {
                        Dictionary<string, object> rewardValues = (Dictionary<string, object>)MiniJSON.Json.Deserialize(rewardReturn[0].JSON);
                        if (rewardValues.ContainsKey("SPINS_REWARD"))
                        {
                            SpinsReward = int.Parse(rewardValues["SPINS_REWARD"].ToString());
                            CardSetCompletion.Instance._SpinRewards.Add(SpinsReward);
                        }

                        if (rewardValues.ContainsKey("XP_REWARD"))
                        {
                            PetXpReward = int.Parse(rewardValues["XP_REWARD"].ToString());
                            CardSetCompletion.Instance._PetXPRewards.Add(PetXpReward);
                        }

                        if (rewardValues.ContainsKey("FOOD_REWARD"))
                        {
                            PetFoodReward = int.Parse(rewardValues["FOOD_REWARD"].ToString());
                            CardSetCompletion.Instance._PetFoodRewards.Add(PetFoodReward);
                        }
                    }

                    // The card reward data is stored only after the pet and reward values have
                    // been queued.
                    ProfileManager.Instance._UserProfile._UserScriptData.UpdateSpinPayoutCardRewardData(cardRewardData);
                }

                // The caller's callback runs before the analytics event below.
                if (responseCallback != null)
                    responseCallback(response);

				// The quantity reported is the profile's pBetMultiplier, not the aMultiplier
				// argument that was sent.
				Dictionary<string, string> _SpinRequestEventParams = FireBaseAnalytics.Instance.DefaultParams();
				_SpinRequestEventParams.Add("currency_name", "Spin");
				_SpinRequestEventParams.Add("quantity", ProfileManager.Instance.pBetMultiplier.ToString());
				_SpinRequestEventParams.Add("type", "sink");
                _SpinRequestEventParams.Add("source_name", "Slot spin");
				FireBaseAnalytics.Instance.SendEvent("spend_virtual_currency", _SpinRequestEventParams);
            }
           else
           {
               // No answer to go on: the player is offered to send it again (InteruptionHandler).
               InteruptionHandler.Instance.ShowPopup();
           }
           return;
       }, 10000);
    }

    /// <summary>
    /// The callback is optional and receives the raw response, errors included.
    /// </summary>
    public void IncrementSpinCount(Action<LogEventResponse> responseCallback = null)
	{
		new LogEventRequest().SetEventKey("INCREMENT_SPIN_COUNT").Send((response) =>
		{
			if (responseCallback != null)
				responseCallback(response);
			return;
		});
	}

    /// <summary>
    /// Pet requests share one pattern: the TYPE attribute is sent, an error is only logged, and
    /// responseCallback is called only on success, so it must not be null.
    /// </summary>
    public void UnlockPet(string aType, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("UNLOCK_PET")
        .SetEventAttribute("TYPE", aType).
        Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                responseCallback(response);
            }
            return;
        });
    }

    public void SelectPet(string aType, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("SELECT_PET")
        .SetEventAttribute("TYPE", aType).Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                responseCallback(response);
            }
            return;
        });
    }

    public void UpdatePetXp(string aType, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("UPGRADE_XP")
        .SetEventAttribute("TYPE", aType).Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                responseCallback(response);
            }
            return;
        });
    }

    public void UpgradePet(string aType, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("UPGRADE_PET")
        .SetEventAttribute("TYPE", aType).Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                responseCallback(response);
            }
            return;
        });
    }

    public void ActivatePet(string aType, Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("ACTIVATE_PET")
        .SetEventAttribute("TYPE", aType).Send((response) =>
        {
            if (response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
            }
            else
            {
                responseCallback(response);
            }
            return;
        });
    }

    /// <summary>
    /// The callback always receives the raw response, including one with errors.
    /// </summary>
    public void GetDailySpinResult(Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("GET_DAILY_SPIN_REWARD")
        .Send((response) =>
        {
            responseCallback(response);
            return;
        });
    }

    /// <summary>
    /// Maps the board type to a short code. Global, Social and Friends use the global country
    /// board, Country appends the player's country, and League appends the league, so league 4
    /// gives "UPGRADES_LB.BUCKET.4". Any other type keeps "Global" and goes to the social request.
    /// </summary>
    public void FetchLeaderboardData(Mango.Leaderboard.LBType aLBType, Action<Mango.Leaderboard.LBType> aResponseLeaderboardFetched)
    {
        string shortCode = "Global";

        if (aLBType == Mango.Leaderboard.LBType.Global)
        {
            shortCode = "STAR_LEADERBOARD.COUNTRY.Global";
        }
        else if (aLBType == Mango.Leaderboard.LBType.Country)
        {
            shortCode = "STAR_LEADERBOARD.COUNTRY." + ProfileManager.Instance._UserProfile._UserScriptData._PlayerCountry;
        }
        else if (aLBType == Mango.Leaderboard.LBType.Social || aLBType == Mango.Leaderboard.LBType.Friends)
        {
            shortCode = "STAR_LEADERBOARD.COUNTRY.Global";
        }
        else if (aLBType == Mango.Leaderboard.LBType.League)
        {
            shortCode = "UPGRADES_LB.BUCKET." + ProfileManager.Instance._UserProfile._UserScriptData._PlayerLeague;
        }

        // Global, Country and League use the plain leaderboard request with 25 entries. Social
        // and Friends use the social request with 20 entries. An answer without script data (an
        // error) empties the list, and the caller is still told.
        if (aLBType == Mango.Leaderboard.LBType.Global || aLBType == Mango.Leaderboard.LBType.Country || aLBType == Mango.Leaderboard.LBType.League)
        {
            new LeaderboardDataRequest()
                .SetDontErrorOnNotSocial(false)
                .SetEntryCount(25)
                .SetLeaderboardShortCode(shortCode)
                .Send((response) => {
                    List<GSData> lbData = response.ScriptData == null ? null : response.ScriptData.GetGSDataList("LB_PLAYER_LIST");
                    // The list may be null; the board is updated with it anyway, and the caller is
                    // notified afterwards.
                    Mango.Leaderboard.Instance.UpdateLBData(aLBType, lbData);
                    aResponseLeaderboardFetched(aLBType);
                });
        }
        else
        {
            new SocialLeaderboardDataRequest()
                .SetDontErrorOnNotSocial(false)
                .SetEntryCount(20)
                .SetLeaderboardShortCode(shortCode)
                .Send((response) => {
                    List<GSData> lbData = response.ScriptData == null ? null : response.ScriptData.GetGSDataList("LB_PLAYER_LIST");
                    Mango.Leaderboard.Instance.UpdateLBData(aLBType, lbData);
                    aResponseLeaderboardFetched(aLBType);
                });
        }
    }

    #endregion

    #region FB LOGIN METHODS

    /// <summary>
    /// Logs the Facebook login start first. If the id or token is missing it returns without any
    /// login attempt: no device fallback runs and _IsLoggedIn is left as it was.
    /// </summary>
    public void RegisterAndAuthenticateFBUser()
    {
        AnalyticsCheck.Instance.LogEvent("Facebook Login", "Process_Start", FBHandler.Instance._UserId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

        Dictionary<string, string> _FacebookEventParams = new Dictionary<string, string>(){{ "param1", "Process_Start" }, { "param2", FBHandler.Instance._UserId } };
        FireBaseAnalytics.Instance.SendEvent("Facebook Login", _FacebookEventParams);

        string fbId = FBHandler.Instance._UserId;
        string fbToken = FBHandler.Instance._UserToken;

        Debug.Log("fbID : " + fbId);

        if (string.IsNullOrEmpty(fbId) || string.IsNullOrEmpty(fbToken))
        {
            Debug.Log("<color=red>FB Error : 'fbID' or 'fbToken' is NULL or EMPTY.</color>");
            return;
        }

        // Creates a player if none exists, links to the current player, switches to an existing
        // player when possible, and leaves the display name unsynced.
        new FacebookConnectRequest()
            .SetAccessToken(fbToken)
            .SetDoNotCreateNewPlayer(false)
            .SetDoNotLinkToCurrentPlayer(false)
            .SetSwitchIfPossible(true)
            .SetSyncDisplayName(false)
            .Send(RegisterFBUserSuccessCallback, RegisterFBUserFailCallback);
    }


    /// <summary>
    /// Disconnects the "FB" social system from the current player.
    /// </summary>
    public void LogoutFBUser()
    {
        new SocialDisconnectRequest()
           .SetSystemId("FB")
           .Send(LogoutFBUserSuccessCallback, LogoutFBUserFailCallback);
    }

    private void RegisterFBUserSuccessCallback(AuthenticationResponse aResponse)
    {
        Debug.Log("<color=green>FB LoginSuccess | UserId : " + aResponse.UserId + "</color>");
        Debug.Log("<color=yellow>Device - LoginSuccess | UserId : " + aResponse.UserId + "</color>");

        // NewPlayer is nullable, and comparing it with true treats null as a returning player.
        if (aResponse.NewPlayer == true)
        {
			Debug.Log("<color=green>NEW PLAYER</color>");
        }
        else
        {
			Debug.Log("<color=red>OLD PLAYER</color>");
        }

		AnalyticsCheck.Instance.LogEvent("Facebook Login", "Sync_Successful", FBHandler.Instance._UserId, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

        Dictionary<string, string> _FacebookEventParams = new Dictionary<string, string>() { { "param1", "Sync_Successful" }, { "param2", FBHandler.Instance._UserId } };
        FireBaseAnalytics.Instance.SendEvent("Facebook Login", _FacebookEventParams);

		// Any non-null FB_FIRST_LOGIN string shows the Facebook reward popup, but only once FTUE
		// is complete.
		if (aResponse.ScriptData.GetString("FB_FIRST_LOGIN") != null)
		{
            if(ProfileManager.Instance._IsFTUEComplete)
			    FTUEManager.Instance.ShowFBRewardPopup();
		}
        
		// The login canvas handler may not exist in the current scene, hence the check.
		if (CSLoginHandler.Instance != null)
        	CSLoginHandler.Instance.SetLoginCanvasDeactive();

        FBHandler.Instance.fbWrapper.SetFBUserLoggedIn(true);
        FBHandler.Instance.fbWrapper.GetPlayerInfo();

        // Hands the same response to the device success handler, so the stored lists, _DeviceId,
        // the login event and message registration happen exactly as for a device login.
        RegisterDeviceSuccessCallback(aResponse);
    }

    private void RegisterFBUserFailCallback(AuthenticationResponse aResponse)
    {
		Debug.Log("<color=red>FBLogin Error : " + aResponse.Errors.JSON + "</color>");
        // A Facebook failure falls back to device login, so no false login event is raised here;
        // the device attempt decides the outcome.
        RegisterAndAuthenticateDevice();
    }

    /// <summary>
    /// Clears the stored K_FBID and marks the wrapper as logged out. _IsLoggedIn and the stored
    /// lists are not touched.
    /// </summary>
    private void LogoutFBUserSuccessCallback(SocialDisconnectResponse aResponse)
    {
		Debug.Log("<color=green>FB LogoutSuccess : " + aResponse + "</color>");

		PlayerPrefsPlus.DeleteKey("K_FBID");
		FBHandler.Instance.fbWrapper.SetFBUserLoggedIn(false);

        Debug.Log("<color=green>FB Logout : " + aResponse.JSONString + "</color>");
    }

    private void LogoutFBUserFailCallback(SocialDisconnectResponse aResponse)
    {
		Debug.Log("<color=red>FBLogin Error : " + aResponse.Errors.JSON + "</color>");
    }

    #endregion

    #region SLOT UPDATE METHODS

    /// <summary>
    /// Uses the first SPIN_PAYOUT entry to update the wallet, the general fields and the pet data,
    /// then handles FTUE, attack, raid and drop data.
    /// </summary>
    public void UpdatePayoutAfterSlotStop(LogEventResponse response)
    {
        Debug.Log("SpinPayout : " + response.JSONString);

        List<GSData> payoutReturn = response.ScriptData.GetGSDataList("SPIN_PAYOUT");
        ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(payoutReturn[0].JSON, false);
        ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields(payoutReturn[0].JSON);
        ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(payoutReturn[0].JSON);

        if (!ProfileManager.Instance._IsFTUEComplete)
        {
            // FTUE_COMPLETE defaults to 0; only the value 1 advances the tutorial.
            int scriptValue = response.ScriptData.GetInt("FTUE_COMPLETE") ?? 0;
            if(scriptValue == 1)
            {
                Debug.Log("<color=green>>>>>> FTUE_COMPLETE : " + scriptValue + " <<<<<</color>");
                FTUEManager.Instance.FTUEStepComplete();
            }
        }

        // _SlotOutput is read after the fields update above. An "AAA" result loads ATTACK_DETAILS
        // with an empty id and name and no callback.
        if (ProfileManager.Instance._UserProfile._UserScriptData._SlotOutput == "AAA")
        {
            List<GSData> _AttackedEnemies = response.ScriptData.GetGSDataList("ATTACK_DETAILS");
            ProfileManager.Instance._UserProfile._UserScriptData.UpdateEnemiesAttackData(_AttackedEnemies, string.Empty, string.Empty, null);
        }

        List<GSData> raidDetails = response.ScriptData.GetGSDataList("BOT_RAID_DETAILS");
        if (raidDetails != null)
        {
            ProfileManager.Instance._UserProfile._UserScriptData.UpdateEnemiesRaidData(raidDetails);
        }

        // Drops arrive as nullable longs. Only positive values are added to the spin rewards, cast
        // to int.
        long? foodDrop = response.ScriptData.GetNumber("FOOD_DROP");
        if (foodDrop != null)
        {
            if (foodDrop > 0)
            {
                Debug.Log("<color=green>FOOD_DROP</color> : " + foodDrop);
                SpinController.Instance.AddRewardToList(RewardType.FOOD, (int)foodDrop.Value);
            }
        }

        long? xpDrop = response.ScriptData.GetNumber("XP_DROP");
        if (xpDrop != null)
        {
            if (xpDrop > 0)
            {
                Debug.Log("<color=green>XP_DROP</color> : " + xpDrop);
                SpinController.Instance.AddRewardToList(RewardType.XP, (int)xpDrop.Value);
            }
        }

        // Called last, once all rewards for this spin are in the list.
        SpinController.Instance.OnSpinResponse();
    }

    public void PurchaseChest(string aChestType)
    {
        new LogEventRequest().SetEventKey("BUY_CHEST")
        .SetEventAttribute("ChestType", aChestType).Send((response) =>
        {
            // Without script data the handler returns at once: no profile update, no popup hide
            // and no analytics.
            if (response.ScriptData == null)
            {
                return;
            }

            List<GSData> cardData = response.ScriptData.GetGSDataList("CARD_DATA");
            if (cardData != null && cardData.Count > 0)
            {
                if (OnCardDataReceived != null)
                    OnCardDataReceived(cardData);

                ProfileManager.Instance._UserProfile._UserScriptData.UpdateCardSetData(ProfileManager.Instance._UserProfile.cardSetDataRef);
            }

            List<GSData> cardRewardData = response.ScriptData.GetGSDataList("CARDS_REWARD");
            if (cardRewardData != null && cardRewardData.Count > 0)
            {
                if (OnCardRewardDataReceived != null)
                    OnCardRewardDataReceived(cardRewardData);

				ProfileManager.Instance._UserProfile._UserScriptData.UpdateCardRewardData(cardRewardData);
            }

            List<GSData> rewardReturn = response.ScriptData.GetGSDataList("REWARD_RETURN");
            int SpinsReward = 0;
            int PetXpReward = 0;
            int PetFoodReward = 0;
            // Same REWARD_RETURN parsing as in SpinPayout. Here the profile fields and wallet are
            // also updated from that entry, inside this block.
            if (rewardReturn != null && cardRewardData != null)
            {
                Dictionary<string, object> rewardValues = (Dictionary<string, object>)MiniJSON.Json.Deserialize(rewardReturn[0].JSON);
                if (rewardValues.ContainsKey("SPINS_REWARD"))
                {
                    SpinsReward = int.Parse(rewardValues["SPINS_REWARD"].ToString());
                    CardSetCompletion.Instance._SpinRewards.Add(SpinsReward);
                }

                if (rewardValues.ContainsKey("XP_REWARD"))
                {
                    PetXpReward = int.Parse(rewardValues["XP_REWARD"].ToString());
                    CardSetCompletion.Instance._PetXPRewards.Add(PetXpReward);
                }

                if (rewardValues.ContainsKey("FOOD_REWARD"))
                {
                    PetFoodReward = int.Parse(rewardValues["FOOD_REWARD"].ToString());
                    CardSetCompletion.Instance._PetFoodRewards.Add(PetFoodReward);
                }

                ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields(rewardReturn[0].JSON);
                ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(rewardReturn[0].JSON, false);
            }

            PopupManager.Instance.Hide(false);
            long? coinsUpdate = response.ScriptData.GetNumber("COINS_UPDATE");
            Debug.Log(">>>>> COINS_UPDATE : "+ coinsUpdate);
            // Computed before UpdateCoins changes the wallet, which would otherwise yield 0. For
            // example, 10000 held and COINS_UPDATE 7500 report 2500 spent.
            long coinsSpent = ProfileManager.Instance._UserProfile._UserWallet._Coins - coinsUpdate.Value;

            ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins(coinsUpdate.Value);

            // Keeps the slot handler's previous coin amount in step with the new wallet value.
            SlotSpinningHandler.Instance._PrevCoinAmount = ProfileManager.Instance._UserProfile._UserWallet._Coins;

			// Looks up the card effect by name, casts it with as, and shows the newly stored card
			// reward data.
			Fx_CardCollection _FxCardCollection = FxManager.Instance.GetFxInstance("FxCard") as Fx_CardCollection;
			_FxCardCollection.ShowFx(ProfileManager.Instance._UserProfile._UserScriptData._CardsRewardData, null);

			Dictionary<string, string> _BuyChestEventParams = FireBaseAnalytics.Instance.DefaultParams();
			_BuyChestEventParams.Add("currency_name", "Coins");
			_BuyChestEventParams.Add("quantity", coinsSpent.ToString());
			_BuyChestEventParams.Add("type", "sink");
            _BuyChestEventParams.Add("source_name", "buy chest");
			FireBaseAnalytics.Instance.SendEvent("spend_virtual_currency", _BuyChestEventParams);

        });
    }

    #endregion

    #region TEST METHODS

    /// <summary>
    /// TEST_ event requests: each callback receives the raw response and must not be null.
    /// </summary>
    public void ResetDishes(Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("TEST_RESET_DISHES")
        .Send((response) =>
        {
            responseCallback(response);
            return;
        });
    }

    /// <summary>
    /// Credits the given coin amount, 1000000000 by default. No CURRENCY attribute is sent, unlike
    /// IncreaseSpins, which names FREE_SPINS.
    /// </summary>
    public void IncreaseCoins(Action<LogEventResponse> responseCallback, int coins = 1000000000)
    {
        new LogEventRequest().SetEventKey("TEST_CURRENCY")
        .SetEventAttribute("TYPE", "CREDIT")
        .SetEventAttribute("AMOUNT", coins)
        .Send((response) =>
        {
                responseCallback(response);
            return;
        });
    }

    public void IncreaseSpins(Action<LogEventResponse> responseCallback, int spins = 1)
    {
        new LogEventRequest().SetEventKey("TEST_CURRENCY")
        .SetEventAttribute("TYPE", "CREDIT")
        .SetEventAttribute("CURRENCY", "FREE_SPINS")
        .SetEventAttribute("AMOUNT", spins)
        .Send((response) =>
        {
                responseCallback(response);
            return;
        });
    }

    /// <summary>
    /// Debits _TestIncreaseCoinsValue coins.
    /// </summary>
    public void ReduceCoins(Action<LogEventResponse> responseCallback)
    {
        new LogEventRequest().SetEventKey("TEST_CURRENCY")
        .SetEventAttribute("TYPE", "DEBIT")
        .SetEventAttribute("AMOUNT", _TestIncreaseCoinsValue)
        .Send((response) =>
        {
                responseCallback(response);
            return;
        });
    }

    /// <summary>
    /// The callback runs only after AddFriends has finished with the returned FRIEND_DETAILS.
    /// </summary>
    public void GetFriendList(Action responseCallback)
    {
        new LogEventRequest().SetEventKey("GET_FRIENDS")
        .Send((response) => {
            Debug.Log("GET_FRIENDS " + response.JSONString);

            List<GSData> friendDetails = response.ScriptData.GetGSDataList("FRIEND_DETAILS");
            ProfileManager.Instance._UserProfile._UserScriptData.AddFriends(friendDetails, () => {
                responseCallback();
            });
        });
    }

    /// <summary>
    /// The callback runs after AddLeaguePlayers has finished with the LEAGUE_ATTACK_PLAYERS list.
    /// </summary>
    public void GetLeaguePlayersList(Action aResponseCB)
    {
        new LogEventRequest().SetEventKey("GET_LEAGUE_PLAYER_FOR_ATTACK")
        .Send((response) => {
            Debug.Log("GET_LEAGUE_PLAYER_FOR_ATTACK - " + response.JSONString);

            List<GSData> leaguePlayers = response.ScriptData.GetGSDataList("LEAGUE_ATTACK_PLAYERS");
            ProfileManager.Instance._UserProfile._UserScriptData.AddLeaguePlayers(leaguePlayers, () =>
            {
                aResponseCB();
            });

        });
    }

    /// <summary>
    /// Reports false at once when no attack details come back; otherwise it reports true after the
    /// enemy data has been applied.
    /// </summary>
    public void GetFriendsToAttack(string fID, int status, Action<bool> responseCallback)
    {
        new LogEventRequest().SetEventKey("GET_FRIEND_FOR_ATTACK")
        .SetEventAttribute("ID", fID)
        .SetEventAttribute("DISH_STATUS", status)
        .Send((response) => {
            List<GSData> friendToAttackDetails = response.ScriptData.GetGSDataList("ATTACK_DETAILS");
            if (friendToAttackDetails == null || friendToAttackDetails.Count == 0)
            {
                responseCallback(false);
            }
            else
            {
                ProfileManager.Instance._UserProfile._UserScriptData.UpdateEnemiesAttackData(friendToAttackDetails, string.Empty, string.Empty, ()=> {
                    responseCallback(true);
                });
            }
        });
    }

    /// <summary>
    /// fID and name are not sent to the server; they are only passed with the returned details to
    /// UpdateEnemiesAttackData.
    /// </summary>
    public void GetBotToAttack(string fID, string name, Action responseCallback)
    {
        new LogEventRequest().SetEventKey("GET_BOT_FOR_ATTACK")
        .Send((response) => {
            Debug.Log("GET_BOT_FOR_ATTACK " + response.JSONString);
            List<GSData> friendToAttackDetails = response.ScriptData.GetGSDataList("ATTACK_DETAILS");
            ProfileManager.Instance._UserProfile._UserScriptData.UpdateEnemiesAttackData(friendToAttackDetails, fID, name, ()=> {
                responseCallback();
            });
        });
    }

    /// <summary>
    /// Applies the first FB_REWARDS entry to the wallet, then calls the callback.
    /// </summary>
    public void RewardOnFBlogin(Action responseCallback)
    {
        new LogEventRequest().SetEventKey("FB_REWARD")
        .Send((response) =>
        {
            List<GSData> fbRewards = response.ScriptData.GetGSDataList("FB_REWARDS");
            ProfileManager.Instance._UserProfile._UserWallet.UpdateFields(fbRewards[0].JSON, false);

            responseCallback();
        });
    }

    #endregion
}
