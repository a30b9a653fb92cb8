/*
 * Keeps the player's currency balances, covering coins, spins, hats, shields and stars, plus the
 * latest reward amounts, and tells the UI when they change. Init copies a full Currencies payload.
 * UpdateFields applies a partial MiniJSON object and also forwards rank, level, dish status and
 * upgrade success to UserScriptData and RestaurantManager. Notifications go through
 * ProfileManager's static hooks and this class's own OnFieldUpdation, each null-checked before the
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MiniJSON;

namespace Mango
{
	/// <summary>
	/// Balances have private setters, so only the methods of this class change them.
	/// </summary>
	public class UserWallet
	{

		#region Private Variables 

		#endregion
		
		#region Public Variables 
        /// <summary>
        /// Static hook shared across instances and fired last by Init and UpdateFields.
        /// </summary>
        public static UnityAction OnFieldUpdation;
		#endregion

		#region Properties 

		public int _ExtraSpins { get; private set;}
		public int _FreeSpins { get; private set;}
		public long _Coins { get; private set;}
		public int _Hats { get; private set;}
		public int _Shields { get; private set;}
		public int _Stars { get; private set;}
		
		#endregion
		/// <summary>
		/// Reward amounts from the latest UpdateFields payload that carried them; each keeps its
		/// value until a later payload supplies a new one.
		/// </summary>
		public int _CoinsReward{get; private set;}
		public int _HatsReward {get; private set;}
		public int _SpinsReward{get; private set;}
		public int _ShieldsReward{get; private set;}
		public UserWallet ()
        {
			
		}

		#region Snyc Operations 	
		/// <summary>
		/// Copies every balance, then fires the coin, shield, star and rank hooks and finally
		/// OnFieldUpdation, so listeners read a complete wallet.
		/// </summary>
		public void Init(Currencies currencies)
        {
			_ExtraSpins = currencies.EXTRA_SPINS;
			_FreeSpins = currencies.FREE_SPINS;
			_Coins = currencies.COINS;
			_Hats = currencies.HATS;
			_Shields = currencies.SHIELDS;
			_Stars = currencies.STARS;


		if(ProfileManager._CoinUpdate != null)
            {
                ProfileManager._CoinUpdate();
            }
			if(ProfileManager._ShieldUpdate != null)
            {
                ProfileManager._ShieldUpdate();
            }
			if(ProfileManager._StarUpdate != null)
            {
                ProfileManager._StarUpdate();
            }
			if(ProfileManager._RankUpdate != null)
            {
                ProfileManager._RankUpdate();
            }
			
			if(OnFieldUpdation != null)
            {
				OnFieldUpdation();
            }
		}
		#endregion
		#region Async Operations
		/// <summary>
		/// Sets coins directly and fires only the coin hook; OnFieldUpdation is not fired.
		/// </summary>
		public void UpdateCoins(long coinsValue)
        {
			_Coins = coinsValue;
			if(ProfileManager._CoinUpdate != null)
			{
				ProfileManager._CoinUpdate();
			}
        }

		/// <summary>
		/// Sets free spins and asks SpinController to refresh its display; SpinController.Instance
		/// must exist.
		/// </summary>
		public void UpdateSpins(int value)
        {
			_FreeSpins = value;
			SpinController.Instance.UpdateSpinPunch();
        }
		/// <summary>
		/// previousStars is captured before parsing so the upgrade path can measure the stars
		/// gained. Keys absent from aStr leave their values unchanged.
		/// </summary>
		public void UpdateFields(string aStr, bool isCallByUpgradeDish = false)
        {
			int previousStars = _Stars;
            Dictionary<string, object> dict;
            dict = (Dictionary<string, object>)Json.Deserialize(aStr);

			if (dict.ContainsKey("COINS"))
            {
                _Coins = long.Parse(dict["COINS"].ToString());
            }
			
            if (dict.ContainsKey("EXTRA_SPINS"))
            {
                _ExtraSpins = int.Parse(dict["EXTRA_SPINS"].ToString());
            }
             if (dict.ContainsKey("HATS"))
            {
                _Hats = int.Parse(dict["HATS"].ToString());
            }
            if (dict.ContainsKey("FREE_SPINS"))
            {
                _FreeSpins = int.Parse(dict["FREE_SPINS"].ToString());
            }
            if (dict.ContainsKey("SHIELDS"))
            {
                _Shields = int.Parse(dict["SHIELDS"].ToString());
            }
            if (dict.ContainsKey("STARS"))
            {
                _Stars = int.Parse(dict["STARS"].ToString());
            }
            // Rank, level and dish status belong to UserScriptData and reach it through
            // ProfileManager's profile. SUCCESS_STATUS goes to RestaurantManager.
            if (dict.ContainsKey("PLAYER_RANK"))
            {
                ProfileManager.Instance._UserProfile._UserScriptData.UpdatePlayerRank(int.Parse(dict["PLAYER_RANK"].ToString()));
            }
            if(dict.ContainsKey("DISH_STATUS"))
            {
               ProfileManager.Instance._UserProfile._UserScriptData._DishStatus = int.Parse(dict["DISH_STATUS"].ToString());
            }
            if(dict.ContainsKey("SUCCESS_STATUS"))
            {
                RestaurantManager.Instance._IsUpdateSuccess = int.Parse(dict["SUCCESS_STATUS"].ToString());
            }
            if (dict.ContainsKey("PLAYER_LEVEL"))
            {
                ProfileManager.Instance._UserProfile._UserScriptData.UpdatePlayerLevel(int.Parse(dict["PLAYER_LEVEL"].ToString()));
            }

			if (dict.ContainsKey("COINS_REWARD"))
			{
				_CoinsReward = int.Parse(dict["COINS_REWARD"].ToString());
			}
			
			if (dict.ContainsKey("HATS_REWARD"))
			{
				_HatsReward = int.Parse(dict["HATS_REWARD"].ToString());
			}
			
			if (dict.ContainsKey("SPINS_REWARD"))
			{
				_SpinsReward = int.Parse(dict["SPINS_REWARD"].ToString());
			}
			
			if (dict.ContainsKey("SHIELDS_REWARD"))
			{
				_ShieldsReward = int.Parse(dict["SHIELDS_REWARD"].ToString());
			}

			// Only the dish-upgrade path records the stars earned and the coin baseline and fires
			// the coin, shield and star hooks. Stars going from 10 to 14 set _StarToHold to 4. The
			// rank hook and OnFieldUpdation fire on every call.
			if(isCallByUpgradeDish)
			{ 
			  SlotSpinningHandler.Instance._StarToHold  =_Stars - previousStars;
			  	// Update the Previus state when stars added
		    SlotSpinningHandler.Instance._PrevCoinAmount = _Coins;
			   if (ProfileManager._CoinUpdate != null)
                {
                    ProfileManager._CoinUpdate();
                }
				if (ProfileManager._ShieldUpdate != null)
				{
					ProfileManager._ShieldUpdate();
				}
				if (ProfileManager._StarUpdate != null)
				{
					ProfileManager._StarUpdate();
				}
			}
            if (ProfileManager._RankUpdate != null)
            {
                ProfileManager._RankUpdate();
            }
            
			if (OnFieldUpdation != null)
            {
                OnFieldUpdation();
            }
        }
		#endregion
	}

	/// <summary>
	/// Serializable record of one card reward; UserScriptData fills it from GSData and parses
	/// EnvelopeType from its name.
	/// </summary>
	[Serializable]
    public class CardsReward
    {
        public EnvelopeType EnvelopeType;
		public int SetId;
		public int CardId;
    }
	
}
