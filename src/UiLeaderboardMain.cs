/*
 * Drives the league leaderboard screen and the league completion sequence. When enabled, it plays
 * a pending level upgrade, shows the end state panels, or fetches the league leaderboard and
 * builds one item per entry. The upgrade runs as a chain: a level complete panel and a coin popup,
 * then on collect a coin effect, an optional card reward effect and a new league panel. A final
 * popup can then send the camera through the map back to the restaurant. Three bool fields carry
 * state between these steps, and GameKeys input flags stay cleared while the chain runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Mango;


public class UiLeaderboardMain : UIScreen
{
	public UiGameplay mRefGame;
	
	#region PROPERTIES
	public GameObject _CanvasObject;
	public GameObject _Canvas_3D;
	public GameObject _PerspectiveCamera;
	public UiLeaderboardLevelComplete mLevelComplete;	
	public UiLeaderboardNewLeague mNewLeague;
	
	public bool bIsLevelUpgradedStarting;
	public bool bLevelUpgradeInProgress;
	public bool bIsCardCollectionComplete;
	
	int iLeagueCompletion_CoinsReward;
	
    public LeaderBoardItem _PfLeagueLeaderBoardItem;
    public Transform _ParentLeaderBoardItem;
	
	List<LeaderBoardItem> mListLeaderBoardItem = new List<LeaderBoardItem>();
	private LeaderBoardItem mLeaderBoardItem;
	#endregion
	
	#region MONOBEHAVIOUR_METHODS
	protected override void Awake() 
	{
		// _Parent is used here without a null check, so it must already be set when Awake runs.
		Init("LEADERBOARDMAIN", false, true, _Parent);
		_Parent.AddScreen(this);
		base.Awake();
		mRefGame = (UiGameplay)_Parent;
	}   
	
	private void Start()
	{
		
	}
    
	private void OnEnable() 
	{
		if (UiTopBar._HideLeagueButton != null) 
		{
			UiTopBar._HideLeagueButton(false);
		}
		ActivateScreenPanel(true);
	}
	
	private void OnDisable()
	{
		if (UiTopBar._HideLeagueButton != null) 
		{
			UiTopBar._HideLeagueButton(true);
		}
		_Canvas_3D.SetActive(false);
		HideLevelUpgradeScreen();
	}
    #endregion
	#region LEVELUPGRADE_RELATE_LOGIC
	//To activate the screen that this script is attached to 
    //when the screens panels get active
    void ActivateScreenPanel(bool bEnable)
    {
        // A pending upgrade takes priority, and its flag is cleared so that it plays once. While
        // an upgrade is in progress, nothing is shown or fetched.
        if (bIsLevelUpgradedStarting)
        {
            bIsLevelUpgradedStarting = false;
            ShowLevelUpgradeScreen();
        }
        else if (!bLevelUpgradeInProgress)
        {
			if (ProfileManager.Instance.HasReachedEndState())
			{
				SetupEndStateVisuals ();
			}
			else 
			{
				// The item list is built later, in OnLeagueLeaderboardFetched, when the fetch
				// calls back.
				GSHelper.Instance.FetchLeaderboardData(Leaderboard.LBType.League, OnLeagueLeaderboardFetched);
	            _Canvas_3D.SetActive(bEnable);
	            HideLevelUpgradeScreen();
			}
        }
    }
	
	private void ShowLevelUpgradeScreen()
	{
		bLevelUpgradeInProgress = true;
		// Turns off swipes and sprite touches for the sequence. ShowScreen checks SpriteTouchable,
		// so no other screen can open in the meantime.
		GameKeys.SwipeFunctionality = false;
		GameKeys.SpriteTouchable = false;
		mLevelComplete.gameObject.SetActive(true);
		int rewardCoins = ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Coins;
		mLevelComplete.SetInfo(ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Rank);
		StartCoroutine(CoinGift(rewardCoins));
	}
	
	private IEnumerator CoinGift(int rewardCoins)
	{
		yield return new WaitForSeconds(0.5f);
		// Stored for ResultOnCollectCoins, which uses it only to decide whether to pay.
		iLeagueCompletion_CoinsReward = rewardCoins;
		AttackRaidDonePopup collectCoinsPopup = PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty, string.Empty, ResultOnCollectCoins, false) as AttackRaidDonePopup;
		collectCoinsPopup.SetButtonText(null, I2Utility.Instance.GetTermValue(LocalizeKey.COLLECT.ToString()), null, null);
		// Hides the popup's first button, leaving the collect button.
		collectCoinsPopup._ButtonList[0].gameObject.SetActive(false);
		collectCoinsPopup.SetInfo("YOU HAVE WON", rewardCoins, ProfileManager.Instance.pBetMultiplier);	
	}
	
	void ResultOnCollectCoins(int aResult)
	{
		if (iLeagueCompletion_CoinsReward > 0)
		{
			// The amount added is read again from the profile's league rewards: with 1000 coins
			// and a 350 reward, the wallet becomes 1350.
			ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins (ProfileManager.Instance.pCoin + ProfileManager.Instance._UserProfile._UserScriptData._LeagueRewards.Coins);
       	 	if (ProfileManager._CoinUpdate != null)
         	{
            	ProfileManager._CoinUpdate();
       		}
		}
	
       
		GameKeys.SwipeFunctionality = false;
	    GameKeys.SpriteTouchable = false;
		StartCoroutine(ChestGift(aResult));
	}
	
	private IEnumerator ChestGift(int aResult) 
	{
    	
		// Only result 2 continues the sequence.
		if (aResult == 2) {
			PopupManager.Instance.Hide(false);
			Fx_Coin fx = FxManager.Instance.GetFxInstance("FxCoin") as Fx_Coin;
			// The coin effect uses a fixed 350, whatever the reward is.
			fx.ShowCoinFx(350);
            {
				if (ProfileManager.Instance._UserProfile._UserScriptData._CardsRewardData != null
			        && ProfileManager.Instance._UserProfile._UserScriptData._CardsRewardData.Count > 0)
				{
                    // With card rewards, it waits 2 seconds and CardCollectionCallBack sets the
                    // flag when their effect ends; without rewards the flag is set at once.
                    yield return(new WaitForSeconds(2f));
					Fx_CardCollection fc = FxManager.Instance.GetFxInstance("FxCard") as Fx_CardCollection;
					fc.ShowFx(ProfileManager.Instance._UserProfile._UserScriptData._CardsRewardData, CardCollectionCallBack);
				}
                else
                {
                    bIsCardCollectionComplete = true;
                }

                yield return new WaitUntil(() => (bIsCardCollectionComplete == true));
                GameKeys.SwipeFunctionality = false;
	        	GameKeys.SpriteTouchable = false;
                // Reset so that the next run of this sequence waits again.
                bIsCardCollectionComplete = false;
                StartCoroutine(IntroduceNewLeague());
            }
		}
    }
	
    private IEnumerator IntroduceNewLeague()
    {
        mLevelComplete.gameObject.SetActive(false);
        mNewLeague.gameObject.SetActive(true);
		if (ProfileManager.Instance.HasReachedEndState())
		{
			SetupEndStateVisuals ();
		}
		else 
		{
			mNewLeague.SetInfo(ProfileManager.Instance._CurrThemeData._RestaurantName);
		}
        yield return new WaitForSeconds(1.5f);
		AttackRaidDonePopup popup = PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty, string.Empty, ResultOnLevelUp, false) as AttackRaidDonePopup;
		popup._Bg.SetActive (true);
		if (!ProfileManager.Instance.HasReachedEndState ()) {
			// Outside the end state, the popup offers the first league completion reward; in the
			// end state, it shows the end text with 0 coins.
			popup.SetInfo (I2Utility.Instance.GetTermValue (LocalizeKey.K_PARTICIPATE_WIN.ToString ()), ProfileManager.Instance._UserProfile._UserLoginData._LeagueCompletionRewards [0].Coins, ProfileManager.Instance.pBetMultiplier);
			popup.SetButtonText (null, I2Utility.Instance.GetTermValue ("BUTTON_CONTINUE"), null, null);
		} else {
			string info = I2Utility.Instance.GetTermValue ("DES_ENDSTATE_POPUP");
			popup.SetInfo (info, 0, ProfileManager.Instance.pBetMultiplier);		
			popup.SetButtonText (null, I2Utility.Instance.GetTermValue ("BUTTON_OKAY"), null, null);
		}
    }
	
	private void SetupEndStateVisuals()
	{
		if (UiTopBar._HideShowMenuButton != null) 
		{
			UiTopBar._HideShowMenuButton(false);
		}
		_Canvas_3D.SetActive(false);
		mLevelComplete.gameObject.SetActive(false);
		mNewLeague.gameObject.SetActive(true);
		FTUEManager.Instance._ButtonAddCoins.SetActive(false);
		string title = I2Utility.Instance.GetTermValue("TITLE_END_STATE");
		string info = I2Utility.Instance.GetTermValue("DES_END_STATE");
		mNewLeague.SetEndStateInfo(title, info);
	}
	
	void ResultOnLevelUp(int aResult)
	{
		if (ProfileManager.Instance.HasReachedEndState ()) 
		{
			// In the end state, any result just hides the popup.
			PopupManager.Instance.Hide (true);
		} 
		else 
		{
			if (aResult == 2)
			{
				CameraController.Instance.MoveCamera(ProfileManager.ScreenType.MapScreen);
				// The map is placed for the player's level minus 1. Once that finishes, the
				// restaurant handler is subscribed before the camera move, so the handler is in
				// place when the move succeeds.
				StartCoroutine(CameraController.Instance._RefUiMapScreen.SetPositionWithLevel((ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel - 1), delegate {
	                CameraController._OnSuccessFullCameraMoved += RestaurantManager.Instance.CameraMovedSuccessfullyFromMap;
	                CameraController.Instance.MoveCamera(ProfileManager.ScreenType.UserRestaurant);
	            }));
				// The popup is hidden right away, while the camera moves continue in the
				// coroutine.
				PopupManager.Instance.Hide(true);
			}
		}
    }
	
	void ResultConnectFBPopup(int aResult)
	{
		if (aResult == 0) 
		{
			PopupManager.Instance.Hide(false);	
		}
	}
	
	void CardCollectionCallBack()
	{
      	bIsCardCollectionComplete = true;		
	}
	
	private void HideLevelUpgradeScreen()
	{
		mLevelComplete.gameObject.SetActive(false);
		mNewLeague.gameObject.SetActive(false);
	}
	#endregion
	#region ORIGINAL_METHODS
	protected override void Update ()
	{
		base.Update ();
		
		// The U key opens the Upgrade screen, subject to the same touch check in ShowScreen.
		if (Input.GetKeyUp(KeyCode.U)) 
        {
            ShowScreen("Upgrade");
        }

	}
	
	public override void ShowScreen (string id)
	{
		// A screen opens only while sprite touches are allowed, which the upgrade sequence turns
		// off. When it opens, this screen's canvas is recorded as the gameplay's current canvas.
		if (GameKeys.SpriteTouchable) 
		{
			base.ShowScreen(id);
			mRefGame._CurrentCanvas = _CanvasObject;	
	    }
	}
	
	public override void CloseScreen()
	{
		base.CloseScreen();
	}
	#endregion
	#region LEADERBOARD_RELATED_LOGIC
	private void OnLeagueLeaderboardFetched(Leaderboard.LBType aType)
	{
		Leaderboard.Instance._CurrentSelectedLBType = Leaderboard.LBType.League;
		SetLeaderBoardInfo(Leaderboard.Instance._LBDataLeague);
	}
	
	public void SetLeaderBoardInfo(List<Leaderboard.LBData> aListLBData)
	{
		int itemsCount = aListLBData.Count;

        // All previous items are destroyed and the list emptied, so every fetch creates one new
        // item per entry.
        for (int i = 0; i < mListLeaderBoardItem.Count; i++)
        {
            GameObject.Destroy(mListLeaderBoardItem[i].gameObject);
        }
        mListLeaderBoardItem.Clear();

        if (mListLeaderBoardItem.Count < itemsCount)
        {
            for (int i = 0; i < itemsCount; i++)
            {
                mLeaderBoardItem = GameObject.Instantiate(_PfLeagueLeaderBoardItem, _ParentLeaderBoardItem);
                mListLeaderBoardItem.Add(mLeaderBoardItem);
            }
        }
		// Once the first-time flow is complete, the player's own entry, matched by device id,
		// updates the stored rank and notifies listeners.
		if (ProfileManager.Instance._IsFTUEComplete)
		{
			for(int i = 0; i <aListLBData.Count; i++)
			{
				if(aListLBData[i].PLAYER_ID == GSHelper.Instance._DeviceId)
				{
					ProfileManager.Instance._UserProfile._UserScriptData.UpdatePlayerRank(aListLBData[i].RANK);
					if (ProfileManager._RankUpdate != null)
	        		{
	            		ProfileManager._RankUpdate();
	         		}
				}
			}
		}
        int startRank = GetStartRank(ProfileManager.Instance.pRank, aListLBData.Count); //Start position in leaderboard
		// Loads the ranks saved at the last fetch from PlayerPrefsPlus, and uses a new dictionary
		// when none was saved.
		ProfileManager.Instance.lbPlayerPositions = (Dictionary<string, int>)PlayerPrefsPlus.GetObject("lbPlayerPositions");
		if(ProfileManager.Instance.lbPlayerPositions == null)
		ProfileManager.Instance.lbPlayerPositions = new Dictionary<string, int>();
		
		// Stays 1 when the player has no saved rank, so the animation then starts from rank 1.
		int playerPosition = 1;
        for (int i = 0; i < itemsCount; i++)
        {
            if (i < itemsCount)
            {
				// First Time Player load Leaderboard
				if(!ProfileManager.Instance.lbPlayerPositions.ContainsKey(aListLBData[i].PLAYER_ID))
				{
               		ProfileManager.Instance.lbPlayerPositions.Add(aListLBData[i].PLAYER_ID,aListLBData[i].RANK);
				}
				// Get Player Last Position and save in dictionary
				else
				{
					int lastRank = 0;
					ProfileManager.Instance.lbPlayerPositions.TryGetValue(aListLBData[i].PLAYER_ID, out lastRank);
					ProfileManager.Instance.lbPlayerPositions[aListLBData[i].PLAYER_ID] = lastRank;
					if(aListLBData[i].PLAYER_ID == GSHelper.Instance._DeviceId)
					{
						// The player's previous rank becomes the starting point of the animation.
						playerPosition = lastRank;
					}	
				}
				
                mListLeaderBoardItem[i].gameObject.SetActive(true);
                mListLeaderBoardItem[i].SetInfo(i, aListLBData[i]);
				
				// The saved rank is replaced with the current one after the item is set, so the
				// next fetch animates from here: a saved rank of 8 and a current rank of 5 animate
				// from 8 to 5.
				ProfileManager.Instance.lbPlayerPositions[aListLBData[i].PLAYER_ID] = aListLBData[i].RANK; 
            }
            else
            {
                mListLeaderBoardItem[i].gameObject.SetActive(false);
            }
        }
		
		PlayerPrefsPlus.SetObject("lbPlayerPositions", ProfileManager.Instance.lbPlayerPositions);
		
        GetComponentInChildren<LeaderBoardAnimUI>().ShowAnimation(playerPosition, ProfileManager.Instance.pRank, 0.2f, false);
	}

    #endregion
    #region HELPER_METHOD
    /// <summary>
    /// Returns where a view around the rank would start. Ranks below 4 give 0, ranks within 3 of
    /// max give max - 5 (rank 19 of 20 gives 15), and other ranks give rank - 3 (rank 10 gives 7).
    /// With fewer than 5 entries, the middle case can be negative.
    /// </summary>
    private int GetStartRank(int rank, int max)
    {
        if (rank < 4)
            return 0;
        if (max - rank < 3)
            return max - 5;

        return rank - 3;
    }
	#endregion
}
