/*
 * Holds the player's game-state snapshot from the GameSparks server: profile numbers, dish levels,
 * pets, card sets, raid and attack targets, and friends. Init copies a full ScriptData payload and
 * pulls cached lists from GSHelper. The Update* methods then apply partial JSON strings, parsed
 * with MiniJSON, or GSData lists, parsed with JsonUtility or GSData getters, as they arrive.
 * Several updates push results outward: static UnityAction hooks notify listeners, and
 * ProfileManager and RestaurantManager are told to refresh enemy themes or dish visuals. The
 * attack-only list keeps a reserved first slot that the attack and raid methods maintain together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameSparks.Core;
using MiniJSON;
using UnityEngine.SceneManagement;


namespace Mango
{
	/// <summary>
	/// Fields are public and overwritten in place. Code that keeps a list reference sees lists that
	/// are cleared and refilled, but not lists that UpdateCardSetData or UpdateCardRewardData
	/// replace with new instances.
	/// </summary>
	public class UserScriptData
	{

		#region Private Variables 

		#endregion
		
		#region Public Variables

        public int _FreeDailySpinDayCounter;
		public int _PaidDailySpinAttemptCounter;
		public DishLevels[] _DishLevels;
		public PetDetails[] _PetData;
		public List<CardData> _CardData;
		public List<CardsReward> _CardsRewardData;
		public int _DishStatus;
		public int _LastLevel;
		public int _PaidSpinPurchased;
        public string _PlayerName;
        public string _PlayerAvatarURL;
        public string _PlayerCountry;
        
        /// <summary>
        /// Static hook shared by every instance and fired after Init, UpdateDishFields,
        /// UpdatePetData and UpdateFields. Each call is null-checked, so having no subscriber is
        /// allowed.
        /// </summary>
        public static UnityAction OnFieldUpdation;
		/// <summary>
		/// Fired only when a pet changes from unselected to selected in UpdatePetData.
		/// </summary>
		public static UnityAction _PetSelectionUpdate;
		/// <summary>
		/// Fired with true after UpdateEnemiesRaidData refills the raid list.
		/// </summary>
		public static UnityAction<bool> _BotRaidDetailsUpdate;
        #endregion

        #region Properties 
        public int _PetFood { get; set; }		
		public int _PlayerLevel { get; set; }
		public int _PlayerRank { get; set; }		
		public int _PlayerXP { get; set; }
		
		public int _CurrentTime { get; set; }
		public int _SpinActive { get; set; }
		public int _SpinRegenTime { get; set; }
		public int _FreeDailySpinRegenTime { get; set; }
		public string _SlotOutput { get; set; }
		public string _PlayerLeague { get; set; }
		public string _Upgrades { get; set; }
		/// <summary>
		/// Set by UpdateEnemiesAttackData and UpdateFTUEAttackData from the attack details they
		/// receive, together with _AttackReward.
		/// </summary>
		public int _AttackResult;
    	public int _AttackReward;
    	public int _IsFTUEComplete{ get; set; }
    	/// <summary>
    	/// Picks which entry of _EnemiesAttackData supplies the enemy theme level, so it must stay
    	/// below that list's count.
    	/// </summary>
    	public int _EnemySelectedIndex;
    	
    	public PlayerLeagueRewards _LeagueRewards;
    	public PlayerLevelRewards _LevelRewards;
    	
    	public List<CardData> _SpinPayoutCardData = new List<CardData>();
    	public List<CardsReward> _SpinPayoutCardsRewardData = new List<CardsReward>();
    	/// <summary>
    	/// Init appends the first server raid entry to this list, while UpdateEnemiesRaidData
    	/// replaces the whole list.
    	/// </summary>
    	public List<BOT_RAID_DETAILS> _BotRaidDetails = new List<BOT_RAID_DETAILS>();
    	public List<ATTACK_DETAILS> _EnemiesAttackData = new List<ATTACK_DETAILS>();
    	
    	public List<AttackRaidData> _AttackRaidData = new List<AttackRaidData>();
    	/// <summary>
    	/// Index 0 is a reserved slot. UpdateAttackRaidDetails fills it with a copy of the last
    	/// revenge entry, UpdateEnemiesAttackData swaps it for the current attack target, and
    	/// AddAttackRaidDetails inserts behind it.
    	/// </summary>
    	public List<AttackRaidData> _AttackOnlyData = new List<AttackRaidData>();
    	public List<AttackRaidData> _PreDefinedBotList = new List<AttackRaidData>();
    	public List<Friends> _FriendsList = new List<Friends>();
    	public List<Friends> _LeaguePlayersList = new List<Friends>();



		public class EnemiesAttackData
		{
			public int _BotLevel;
			public int _attackResult;
			public DishLevels[] _DishLevels;
			
		}
			
		#endregion

		public UserScriptData ()
        {
			
		}
        #region Sync-Operation Methods 
		/// <summary>
		/// Scalar fields and arrays are copied first, then the cached GSHelper lists are applied
		/// when present, and OnFieldUpdation fires last so listeners see the finished state.
		/// BOT_RAID_DETAILS must hold at least one entry.
		/// </summary>
		public void Init(ScriptData scriptData)
        {
			
			_PetFood = scriptData.PLAYER_FOOD;
			_PlayerLevel = scriptData.PLAYER_LEVEL;
			_PlayerRank = scriptData.PLAYER_RANK;
			_PlayerXP = scriptData.PLAYER_XP;
			_DishLevels = scriptData.DISH_LEVELS;
			_PetData = scriptData.PET_DATA;
			_CurrentTime = scriptData.CURRENT_TIME;
			_SpinActive = scriptData.SPIN_ACTIVATED;
			_SpinRegenTime = scriptData.SPIN_REGEN_TIME;
			_FreeDailySpinRegenTime = scriptData.FREE_DAILY_SPIN_REMAINING_TIME;
            _FreeDailySpinDayCounter = scriptData.FREE_DAILY_SPIN_DAY_COUNTER;
            _PaidDailySpinAttemptCounter = scriptData.PAID_DAILY_SPIN_ATTEMPT_COUNTER;
			_SlotOutput = scriptData.SLOT_OUTPUT;
			_PlayerName = scriptData.PLAYER_NAME;
            _PlayerAvatarURL = scriptData.PLAYER_AVATAR_URL;
            _PlayerCountry = scriptData.PLAYER_COUNTRY;
			_PlayerLeague = scriptData.PLAYER_LEAGUE;
			_Upgrades = scriptData.UPGRADES;
			_PaidSpinPurchased = scriptData.IAP_PAID_SPIN;
			_IsFTUEComplete = scriptData.FTUE_COMPLETE;
			_LastLevel = GSHelper.Instance.lastLevel;
			_DishStatus = GSHelper.Instance.dishStatus;
			// Only the first raid entry is taken, and the list is not cleared first, so a second
			// call to Init appends another entry.
			_BotRaidDetails.Add(scriptData.BOT_RAID_DETAILS[0]);
			if(GSHelper.Instance.AttackRaidDetails != null)
			{
				UpdateAttackRaidDetails(GSHelper.Instance.AttackRaidDetails, GSHelper.Instance.RevengeDetails);
			}
			if(GSHelper.Instance._PreDefinedList != null)
			{
				GetBotList(GSHelper.Instance._PreDefinedList);
			}
			if(OnFieldUpdation != null)
			{
				OnFieldUpdation();
			}
		}
		
		/// <summary>
		/// Rebuilds the enemy list by parsing each entry's JSON into ATTACK_DETAILS; aData must be
		/// non-empty because entry 0 becomes the attack target. _AttackResult and _AttackReward end
		/// with the last entry's values: with three entries they hold the third one's.
		/// </summary>
		public void UpdateEnemiesAttackData(List<GSData> aData, string aBotId = "", string aName = "", UnityAction callback = null)
		{
			_EnemiesAttackData.Clear();
			int lIndex = UnityEngine.Random.Range(0, _PreDefinedBotList.Count - 1);
			for(int i = 0; i < aData.Count; ++i)
			{
				String lJson = aData[i].JSON;
				ATTACK_DETAILS lAttackDetails = (ATTACK_DETAILS)JsonUtility.FromJson(lJson, typeof(ATTACK_DETAILS));
				_AttackResult = lAttackDetails.ATTACK_RESULT;
				_AttackReward = lAttackDetails.ATTACK_REWARD;
				// The default empty aBotId keeps the server names; any other value relabels every
				// entry with aBotId and aName.
				if(aBotId != string.Empty)
				{
					lAttackDetails.NAME = aName;
					lAttackDetails.ID = aBotId;
				}
				_EnemiesAttackData.Add(lAttackDetails);
			}
			// Drops the reserved slot 0 before the new target is inserted there, so the list
			// length stays the same when a slot existed; an empty list only gets the insert.
			if(_AttackOnlyData != null && _AttackOnlyData.Count > 0)
			_AttackOnlyData.RemoveAt(0);
			// The synthetic target uses ID "ATTACK", UID -1 and 25 stars, and takes its bot ID, DP
			// and name from the first enemy.
			AttackRaidData lAttackTarget = new AttackRaidData();
			lAttackTarget.BotID = _EnemiesAttackData[0].ID;
            lAttackTarget.DP = _EnemiesAttackData[0].DP;
            lAttackTarget.ID = "ATTACK";
		 	lAttackTarget.UID = -1;
			lAttackTarget.RaiderName = _EnemiesAttackData[0].NAME;
			lAttackTarget.StarCount = 25;
			_AttackOnlyData.Insert(0, lAttackTarget);
			 // The theme level comes from the entry at _EnemySelectedIndex, not necessarily the
			 // first. The callback runs only after the theme is assigned.
			 ProfileManager.Instance.AssignEnemyThemeData(ProfileManager.ScreenType.EnemyAttack, _EnemiesAttackData[_EnemySelectedIndex].LEVEL);
			if(callback != null)
			callback();

		}
		
		/// <summary>
		/// Stores the single given attack detail, records its result and reward, and themes the
		/// attack screen with level 1. The attack-only list is left as it is.
		/// </summary>
		public void UpdateFTUEAttackData(ATTACK_DETAILS aAttackDetails, string aBotId = "", string aName = "")
		{
			_EnemiesAttackData.Clear();
			
			_AttackResult = aAttackDetails.ATTACK_RESULT;
			_AttackReward = aAttackDetails.ATTACK_REWARD;
			_EnemiesAttackData.Add(aAttackDetails);
			 ProfileManager.Instance.AssignEnemyThemeData(ProfileManager.ScreenType.EnemyAttack, 1);
		}
		/// <summary>
		/// Each parsed entry is inserted at index 0, which reverses the server order: raid entries
		/// A, B, C become C, B, A. A null aRevData leaves the attack-only list empty.
		/// </summary>
		public void UpdateAttackRaidDetails(List<GSData> aData, List<GSData> aRevData)
		{
			_AttackRaidData.Clear();
			for (int i = 0; i < aData.Count; i++) 
			{
				String lJson = aData[i].JSON;
				_AttackRaidData.Insert(0, (AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
			}
            _AttackOnlyData.Clear();
            if(aRevData != null)
            {
				for(int i = 0; i < aRevData.Count; ++i)
				{
					String lJson = aRevData[i].JSON;
					_AttackOnlyData.Insert(0, (AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
					// The last revenge entry is inserted a second time. Revenge entries X, Y
					// become Y, Y, X, and slot 0 is the reserved copy that UpdateEnemiesAttackData
					// later replaces.
					if(i == aRevData.Count - 1)
					{
						_AttackOnlyData.Insert(0, (AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
					}
				}
            }
		}
		/// <summary>
		/// Prepends one raid entry. Separate JsonUtility parses give each list its own object, so
		/// changing one list's entry does not affect the other.
		/// </summary>
		public void AddAttackRaidDetails(GSData aData)
		{
			String lJson = aData.JSON;
			_AttackRaidData.Insert(0, (AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
			// Only entries whose ID is "ATTACK" also go into the attack-only list, at index 1 so
			// that slot 0 stays reserved; an empty list gets its slot 0 first, as
			// UpdateAttackRaidDetails fills it.
			if(string.CompareOrdinal(_AttackRaidData[0].ID, "ATTACK") == 0)
			{
				if(_AttackOnlyData.Count == 0)
					_AttackOnlyData.Add((AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
				_AttackOnlyData.Insert(1, (AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
			}
		}
		
		/// <summary>
		/// Appends to _PreDefinedBotList without clearing it, so repeated calls accumulate entries.
		/// </summary>
		public void GetBotList(List<GSData> aData)
		{
			for (int i = 0; i < aData.Count; i++) 
			{
				String lJson = aData[i].JSON;
				_PreDefinedBotList.Add((AttackRaidData)JsonUtility.FromJson(lJson, typeof(AttackRaidData)));
			}
		}
		
		
		/// <summary>
		/// Replaces the raid list, notifies _BotRaidDetailsUpdate, then themes the raid screen from
		/// the first entry's level; aData must be non-empty.
		/// </summary>
		public void UpdateEnemiesRaidData(List<GSData> aData)
		{
			_BotRaidDetails.Clear();
			for(int i = 0; i < aData.Count; ++i)
			{
				String lJson = aData[i].JSON;
				_BotRaidDetails.Add((BOT_RAID_DETAILS)JsonUtility.FromJson(lJson, typeof(BOT_RAID_DETAILS)));
			}
            if (_BotRaidDetailsUpdate != null)
            {
                _BotRaidDetailsUpdate(true);
            }
				ProfileManager.Instance.AssignEnemyThemeData(ProfileManager.ScreenType.EnemyRaid, _BotRaidDetails[0].LEVEL);

		}

		public void LoadEnemyAttackTheme()
		{
		}

		/// <summary>
		/// Applies one dish change: the entry whose ID equals DISH_ID in an ordinal, case-sensitive
		/// compare gets DISH_LVL and DAMAGE when those keys exist. A missing or unmatched DISH_ID
		/// changes nothing, but OnFieldUpdation still fires.
		/// </summary>
		public void UpdateDishFields(string aStr)
        {
			Dictionary<string, object> dict;
			// MiniJSON yields boxed values, so each is converted to text and passed to int.Parse,
			// which throws on text that isn't an integer.
			dict = (Dictionary<string, object>)Json.Deserialize(aStr);           
			
			if(dict.ContainsKey("DISH_ID"))
            {
				string lDishId = dict["DISH_ID"].ToString();
				for(int i = 0; i < _DishLevels.Length; ++i)
				{
					if(string.CompareOrdinal(lDishId, _DishLevels[i].ID) == 0)
					{
						if(dict.ContainsKey("DISH_LVL"))
                    	{
                        	_DishLevels[i].LEVEL = int.Parse(dict["DISH_LVL"].ToString());
                    	}
						if(dict.ContainsKey("DAMAGE"))
						{
                        	_DishLevels[i].DAMAGE = int.Parse(dict["DAMAGE"].ToString());
						}
					}
				}
            }
            
			if(OnFieldUpdation != null)
            {
				OnFieldUpdation();
            }
        }
		
		/// <summary>
		/// Overwrites dishes by position, not by ID: element i of DISH_LEVEL writes _DishLevels[i],
		/// so the server list must be no longer than the array. No OnFieldUpdation is fired here.
		/// </summary>
		public void UpdateDishDetails(string aStr)
		{
			Dictionary<string, object> dict;
			dict = (Dictionary<string, object>)Json.Deserialize(aStr);     
			if(dict.ContainsKey("DISH_LEVEL"))
			{
				List<System.Object> lDishData = dict["DISH_LEVEL"] as List<System.Object>;
				for(int i = 0; i < lDishData.Count; ++i)
				{
					Dictionary<string, System.Object> lDict = lDishData[i] as Dictionary<string, System.Object>;
					_DishLevels[i].ID = lDict["ID"].ToString();
					
					_DishLevels[i].LEVEL = int.Parse(lDict["LEVEL"].ToString());
					
					_DishLevels[i].DAMAGE = int.Parse(lDict["DAMAGE"].ToString());
					
					// Each dish's visuals are refreshed only while the user restaurant screen is
					// active.
					if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant)
						RestaurantManager.Instance.SetDishDetails(i);
				}
			}
		}
		
		
		/// <summary>
		/// Merges a partial pet update into the pet whose TYPE matches, and also updates player XP,
		/// food and time when those keys are present. Returns the matched pet, or null when no pet
		/// matches.
		/// </summary>
		public PetDetails UpdatePetData(string aPetDetails)
        {
			PetDetails lPetData = null;
			Dictionary<string, object> dict;
			dict = (Dictionary<string, object>)Json.Deserialize(aPetDetails);
			
			if(dict.ContainsKey("PLAYER_XP"))
			{
				_PlayerXP = int.Parse(dict["PLAYER_XP"].ToString());
			}
			
			if(dict.ContainsKey("PLAYER_FOOD"))
			{
				_PetFood = int.Parse(dict["PLAYER_FOOD"].ToString());
			}
			
			if(dict.ContainsKey("CURRENT_TIME"))
			{
				_CurrentTime = int.Parse(dict["CURRENT_TIME"].ToString());
			}
			
			string lPetType = string.Empty;
			
			if(dict.ContainsKey("TYPE"))
			{
				lPetType = dict["TYPE"].ToString();
			}
			
			int index = -1;					
			bool lIsSelected = false;
			for(int i=0; i<_PetData.Length; i++)
			{
				
				// Both sides are lowercased before the ordinal compare, so "Cat" matches "cat".
				// The stored TYPE then takes the incoming spelling.
				if(string.CompareOrdinal(_PetData[i].TYPE.ToLower(),lPetType.ToLower()) == 0)
				{
					_PetData[i].TYPE = lPetType;
					if(dict.ContainsKey("PET_XP"))
					{
						_PetData[i].PET_XP = int.Parse(dict["PET_XP"].ToString());
					}
					if(dict.ContainsKey("NEXT_XP"))
					{
						_PetData[i].NEXT_XP = int.Parse(dict["NEXT_XP"].ToString());
					}
					if(dict.ContainsKey("REWARD"))
					{
						_PetData[i].REWARD = int.Parse(dict["REWARD"].ToString());
					}
					if(dict.ContainsKey("NEXT_REWARD"))
					{
						_PetData[i].NEXT_REWARD = int.Parse(dict["NEXT_REWARD"].ToString());
					}
					if(dict.ContainsKey("SELECTED"))
					{
						// Only a change from 0 to 1 counts as a new selection. Re-sending 1 for a
						// selected pet, or deselecting it, leaves the other pets alone.
						if(_PetData[i].SELECTED == 0 && int.Parse(dict["SELECTED"].ToString()) == 1)
						{
							lIsSelected = true;
							index = i;
						}
						_PetData[i].SELECTED = int.Parse(dict["SELECTED"].ToString());
					}
					if(dict.ContainsKey("LEVEL"))
					{
						_PetData[i].LEVEL = int.Parse(dict["LEVEL"].ToString());
					}
					if(dict.ContainsKey("LOCK"))
					{
						_PetData[i].LOCK = int.Parse(dict["LOCK"].ToString());
					}
					if(dict.ContainsKey("AVAILABLE"))
					{
						_PetData[i].AVAILABLE = int.Parse(dict["AVAILABLE"].ToString());
					}
					if(dict.ContainsKey("ACTIVE"))
					{
						_PetData[i].ACTIVE = int.Parse(dict["ACTIVE"].ToString());
					}
					if(dict.ContainsKey("DEACTIVE_TIME"))
					{
						_PetData[i].DEACTIVE_TIME = int.Parse(dict["DEACTIVE_TIME"].ToString());
					}
					if(dict.ContainsKey("NEXT_STAR"))
					{
						_PetData[i].NEXT_STAR = int.Parse(dict["NEXT_STAR"].ToString());
					}
					
					lPetData = _PetData[i];
				}
			}
			
			// A new selection is exclusive: selecting index 2 of four pets zeroes SELECTED on
			// indices 0, 1 and 3 before _PetSelectionUpdate fires.
			if(lIsSelected)
			{
				for(int i=0; i<_PetData.Length; i++)
				{
					if(index != i)
					{
						_PetData[i].SELECTED = 0;
					}
				}
			
				if(_PetSelectionUpdate != null)
				{
					_PetSelectionUpdate();
				}
			}
			if(OnFieldUpdation != null)
			{
				OnFieldUpdation();
			}
			return lPetData;
		}
		
		/// <summary>
		/// Applies whichever top-level player keys are present and leaves the rest unchanged.
		/// Numeric keys go through int.Parse and text keys are stored via ToString. OnFieldUpdation
		/// fires even when no key matched.
		/// </summary>
		public void UpdateFields(string aStr)
		{
			Dictionary<string, object> dict;
			dict = (Dictionary<string, object>)Json.Deserialize(aStr);
			
			if(dict.ContainsKey("PLAYER_XP"))
			{
				_PlayerXP = int.Parse(dict["PLAYER_XP"].ToString());
			}
			
			if(dict.ContainsKey("PLAYER_FOOD"))
			{
				_PetFood = int.Parse(dict["PLAYER_FOOD"].ToString());
			}
			
			if(dict.ContainsKey("CURRENT_TIME"))
			{
				_CurrentTime = int.Parse(dict["CURRENT_TIME"].ToString());
			}
			
			if(dict.ContainsKey("SPIN_ACTIVATED"))
			{
				_SpinActive = int.Parse(dict["SPIN_ACTIVATED"].ToString());
			}
			
			if(dict.ContainsKey("SPIN_REGEN_TIME"))
			{
				_SpinRegenTime = int.Parse(dict["SPIN_REGEN_TIME"].ToString());
			}
			
			if(dict.ContainsKey("SLOT_OUTPUT"))
			{
				_SlotOutput = dict["SLOT_OUTPUT"].ToString();
			}
			
			if(dict.ContainsKey("PLAYER_LEAGUE"))
			{
				_PlayerLeague = dict["PLAYER_LEAGUE"].ToString();
			}
			
			if(dict.ContainsKey("UPGRADES"))
			{
				_Upgrades = dict["UPGRADES"].ToString();
			}
			
			if(dict.ContainsKey("FREE_DAILY_SPIN_REMAINING_TIME"))
			{
				_FreeDailySpinRegenTime = int.Parse(dict["FREE_DAILY_SPIN_REMAINING_TIME"].ToString());
			}
			
			if(OnFieldUpdation != null)
			{
				OnFieldUpdation();
			}
		}
		
		
		/// <summary>
		/// Replaces _CardData with a new list built through GSData getters, casting each number to
		/// int. Every set must carry a CardsCollected list, which is rebuilt card by card.
		/// </summary>
		public void UpdateCardSetData(List<GSData> aCardSetData)
        {
				_CardData = new List<CardData>();

				for (int i = 0; i < aCardSetData.Count; i++) {

					CardData data = new CardData ();
					data.SetId = (int)aCardSetData [i].GetNumber ("SetId");
					data.SetCompleted = (int)aCardSetData [i].GetNumber ("SetCompleted");
					data.UniqueCards = (int)aCardSetData [i].GetNumber ("UniqueCards");
					data.CardsCollected = new List<CardsCollected>();

					List<GSData> lCardCollected = aCardSetData [i].GetGSDataList ("CardsCollected");
					for (int j = 0; j < lCardCollected.Count; j++) 
					{
						CardsCollected lCollected = new CardsCollected();
						lCollected.CardId = (int)lCardCollected [j].GetNumber ("CardId");
						lCollected.Count = (int)lCardCollected [j].GetNumber ("Count");
						
						data.CardsCollected.Add(lCollected);
					}

					_CardData.Add(data);
				}

        }
		
		/// <summary>
		/// Replaces _CardsRewardData with a new list. Enum.Parse is case-sensitive here, so the
		/// EnvelopeType text must name an EnvelopeType member exactly or it throws.
		/// </summary>
		public void UpdateCardRewardData(List<GSData> aCardsRewardData)
        {
			Debug.Log("<color=green> >>>>> UpdateCardRewardData</color>");

				_CardsRewardData = new List<CardsReward>();

				for (int i = 0; i < aCardsRewardData.Count; i++) {

					CardsReward data = new CardsReward ();
					data.SetId = (int)aCardsRewardData [i].GetNumber ("SetId");
					data.CardId = (int)aCardsRewardData [i].GetNumber ("CardId");
					data.EnvelopeType = (EnvelopeType)Enum.Parse (typeof(EnvelopeType), aCardsRewardData [i].GetString ("EnvelopeType"));

					_CardsRewardData.Add(data);
				}

        }
		
		/// <summary>
		/// Same parsing as UpdateCardSetData, but refills the existing _SpinPayoutCardData list in
		/// place so holders of its reference see the new data.
		/// </summary>
		public void UpdateSpinPayoutCardSetData(List<GSData> aCardSetData)
        {
				_SpinPayoutCardData.Clear();
				
				for (int i = 0; i < aCardSetData.Count; i++) {

					CardData data = new CardData ();
					data.SetId = (int)aCardSetData [i].GetNumber ("SetId");
					data.SetCompleted = (int)aCardSetData [i].GetNumber ("SetCompleted");
					data.UniqueCards = (int)aCardSetData [i].GetNumber ("UniqueCards");
					data.CardsCollected = new List<CardsCollected>();

					List<GSData> lCardCollected = aCardSetData [i].GetGSDataList ("CardsCollected");
					for (int j = 0; j < lCardCollected.Count; j++) 
					{
						CardsCollected lCollected = new CardsCollected();
						lCollected.CardId = (int)lCardCollected [j].GetNumber ("CardId");
						lCollected.Count = (int)lCardCollected [j].GetNumber ("Count");
						
						data.CardsCollected.Add(lCollected);
					}

					_SpinPayoutCardData.Add(data);
				}

        }

		/// <summary>
		/// Same parsing as UpdateCardRewardData, refilling _SpinPayoutCardsRewardData in place.
		/// </summary>
		public void UpdateSpinPayoutCardRewardData(List<GSData> aCardsRewardData)
        {
				_SpinPayoutCardsRewardData.Clear();

				for (int i = 0; i < aCardsRewardData.Count; i++) {

					CardsReward data = new CardsReward ();
					data.SetId = (int)aCardsRewardData [i].GetNumber ("SetId");
					data.CardId = (int)aCardsRewardData [i].GetNumber ("CardId");
					data.EnvelopeType = (EnvelopeType)Enum.Parse (typeof(EnvelopeType), aCardsRewardData [i].GetString ("EnvelopeType"));


					_SpinPayoutCardsRewardData.Add (data);
				}

        }
		/// <summary>
		/// Overload without input: fills the payout rewards with three identical fixed entries,
		/// each set 1, card 2 and a LARGE envelope.
		/// </summary>
		public void UpdateSpinPayoutCardRewardData()
        {
				_SpinPayoutCardsRewardData.Clear();

				for (int i = 0; i < 3; i++) {

					CardsReward data = new CardsReward ();
					data.SetId = 1;
					data.CardId = 2;
					data.EnvelopeType = EnvelopeType.LARGE;

					_SpinPayoutCardsRewardData.Add (data);
				}

        }

		/// <summary>
		/// UserWallet.UpdateFields calls this when a PLAYER_LEVEL key arrives; no listener is
		/// notified.
		/// </summary>
		public void UpdatePlayerLevel(int aLevel)
        {
			Debug.Log("UpdatePlayerLevel : " + aLevel);
			_PlayerLevel = aLevel;			
		}
		
		/// <summary>
		/// UserWallet.UpdateFields calls this when a PLAYER_RANK key arrives; UserWallet fires the
		/// rank hook itself.
		/// </summary>
		public void UpdatePlayerRank(int aRank)
        {
			_PlayerRank = aRank;	
		}
		#endregion


		/// <summary>
		/// Builds the dish ID as "Dish" plus the index, so 3 gives "Dish3", and returns true when
		/// that dish's DAMAGE is non-zero. An unknown ID yields false, and if IDs repeat the last
		/// match wins.
		/// </summary>
		public bool DishDammaged(int index)
		{
			string lDishId = "Dish" + index;
			int lDishDamage = 0;
			for(int i = 0; i < _DishLevels.Length; ++i)
			{
				if(string.CompareOrdinal(lDishId, _DishLevels[i].ID) == 0)
				{
					lDishDamage = _DishLevels[i].DAMAGE;
				}
			}
			return lDishDamage == 0 ? false : true;	
		}

		/// <summary>
		/// Uses the same lookup as DishDammaged but returns LEVEL, or 0 when no dish has that ID.
		/// </summary>
		public int DishLevel(int index)
		{
			string lDishId = "Dish" + index;
			int lDishLevel = 0;
			for(int i = 0; i < _DishLevels.Length; ++i)
			{
				if(string.CompareOrdinal(lDishId, _DishLevels[i].ID) == 0)
				{
					lDishLevel = _DishLevels[i].LEVEL;
					

				}
			}
			return lDishLevel;
		}

		/// <summary>
		/// Zeroes every dish's level and damage in place, keeps the IDs and notifies no listener.
		/// </summary>
		public void ResetDishes()
		{
			for(int i = 0; i < _DishLevels.Length; ++i)
			{
				_DishLevels[i].LEVEL = 0;
				_DishLevels[i].DAMAGE  = 0;
				
			}
		}

		/// <summary>
		/// Clears the dish data and the sprite of the RestaurantManager dish slot at each index.
		/// That slot array needs at least as many entries as _DishLevels.
		/// </summary>
		public void ResetDishesAfterUpgrade()
		{	
			for(int i = 0; i < _DishLevels.Length; ++i)
			{
				ResetDishes();
				RestaurantManager.Instance._DishDetails[i]._DishSpriteRendere.sprite = null;

			}

		}

		#region Friends
		/// <summary>
		/// Replaces the friends list from JSON entries and sets each friend's RANK to 0, then runs
		/// the callback, which must be non-null.
		/// </summary>
		public void AddFriends(List<GSData> aData, UnityAction callback)
		{
			_FriendsList.Clear();
			for(int i = 0; i < aData.Count; ++i)
			{
				String lJson = aData[i].JSON;
				Friends lFriend = (Friends)JsonUtility.FromJson(lJson, typeof(Friends));
				lFriend.RANK = 0;
				_FriendsList.Add(lFriend);
			}
            callback();
		}

		/// <summary>
		/// Replaces the league players list, keeping RANK as parsed, then runs aCallback, which
		/// must be non-null.
		/// </summary>
		public void AddLeaguePlayers(List<GSData> aData, UnityAction aCallback)
		{
			_LeaguePlayersList.Clear();
			for (int i = 0; i < aData.Count; ++i)
			{
				String lJson = aData[i].JSON;
				Friends lFriend = (Friends)JsonUtility.FromJson(lJson, typeof(Friends));
				_LeaguePlayersList.Add(lFriend);
			}
            Debug.Log("_LeaguePlayersList COUNT : " + _LeaguePlayersList.Count);
             
             aCallback();
		}
		#endregion
	}

	/// <summary>
	/// Serializable so JsonUtility can fill it from server JSON. DishDammaged and DishLevel find
	/// entries by IDs of the form "Dish" plus an index.
	/// </summary>
	[System.Serializable]
	public class DishLevels
	{
		public string ID;
		public int LEVEL;
		public int DAMAGE;
	}

	/// <summary>
	/// One card set with its per-card collected counts, built by UserScriptData from GSData.
	/// </summary>
	[System.Serializable]
	public class CardData
    {
        public int SetId;
		public int SetCompleted;
		public int UniqueCards;
		public List<CardsCollected> CardsCollected;
		public List<SetRewardData> _RewardData;
    }

	[System.Serializable]
	public class SetRewardData
    {
        public int _Spins;
		public int _PetFood;
		public int _PlayerXP;
		public PetDetails _PetInfo;
    }

	[System.Serializable]
	public class CardsCollected
    {
        public int CardId;
		public int Count;
    }
}

/// <summary>
/// Declared outside the Mango namespace and held by UserScriptData._LeagueRewards.
/// </summary>
[System.Serializable]
public class PlayerLeagueRewards
{
	public int Coins;
	public string Chest;
	public int Rank;
}

[System.Serializable]
public class PlayerLevelRewards
{
	public int Spins;
}
