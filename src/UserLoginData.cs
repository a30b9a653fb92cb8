using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

// Tables the login answer sends (DISH_INFO, LEAGUE_REWARDS_DATA, SpinRewardValue, RETURNING_BONUS,
// FeatureUnlocks); later answers replace them through the On...Received methods.
public class UserLoginData
{
    #region Public Variables
    public List<DishInfo> _DishInfo = new List<DishInfo>();
    public List<LeagueCompletionReward> _LeagueCompletionRewards = new List<LeagueCompletionReward>();
    public DailySpinValues _FreeDailySpinValues = new DailySpinValues();
    public DailySpinValues _PaidDailySpinValues = new DailySpinValues();
    public ReturningBonus _ReturningBonus = new ReturningBonus();
    public FeatureUnlocks _FeatureUnlocks = new FeatureUnlocks();
    #endregion

    #region Rows
    // Costs of one dish, indexed by its current level: UC to upgrade, FC to fix when damaged.
    [Serializable]
    public class DishInfo
    {
        public UpgradeCost[] UpgradeCosts;
    }

    [Serializable]
    public class UpgradeCost
    {
        public int UC;
        public int FC;
    }

    // Coins for a league finish, indexed by rank - 1.
    [Serializable]
    public class LeagueCompletionReward
    {
        public int Coins;
    }

    // Coins of each daily wheel slice.
    [Serializable]
    public class DailySpinValues
    {
        public long[] SpinRewardValue = new long[0];
    }

    [Serializable]
    public class FeatureUnlocks
    {
        public int DailySpinUnlockLevel;
        public int PetUnlockLevel;
        public int GachaUnlockLevel;
    }
    #endregion

    #region Sync Operations
    // Reads what GSHelper kept of the login answer.
    public void Init()
    {
        OnDishInfoReceived(GSHelper.Instance.DishInfo);
        OnLeagueCompletionRewardsDataReceived(GSHelper.Instance._LeagueCompletionRewards);
        OnDailySpinDataReceived(GSHelper.Instance.SpinRewardValue);

        List<GSData> lBonus = GSHelper.Instance._ReturningBonusData;
        if (lBonus != null && lBonus.Count > 0)
        {
            _ReturningBonus = JsonUtility.FromJson<ReturningBonus>(lBonus[0].JSON);
        }

        if (GSHelper.Instance._FeatureUnlocks != null)
        {
            _FeatureUnlocks = JsonUtility.FromJson<FeatureUnlocks>(GSHelper.Instance._FeatureUnlocks.JSON);
        }
    }

    // One row per dish, in dish order (Dish0, Dish1 ...).
    public void OnDishInfoReceived(List<GSData> aData)
    {
        if (aData == null)
        {
            return;
        }
        _DishInfo = new List<DishInfo>();
        for (int i = 0; i < aData.Count; i++)
        {
            _DishInfo.Add(JsonUtility.FromJson<DishInfo>(aData[i].JSON));
        }
    }

    public void OnLeagueCompletionRewardsDataReceived(List<GSData> aData)
    {
        if (aData == null)
        {
            return;
        }
        _LeagueCompletionRewards = new List<LeagueCompletionReward>();
        for (int i = 0; i < aData.Count; i++)
        {
            _LeagueCompletionRewards.Add(JsonUtility.FromJson<LeagueCompletionReward>(aData[i].JSON));
        }
    }

    // Row 0 holds the free wheel's values, row 1 the paid wheel's.
    public void OnDailySpinDataReceived(List<GSData> aData)
    {
        if (aData == null || aData.Count == 0)
        {
            return;
        }
        _FreeDailySpinValues = JsonUtility.FromJson<DailySpinValues>(aData[0].JSON);
        if (aData.Count > 1)
        {
            _PaidDailySpinValues = JsonUtility.FromJson<DailySpinValues>(aData[1].JSON);
        }
    }
    #endregion
}
