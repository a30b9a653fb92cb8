using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace Mango
{
    /// <summary>
    /// The leaderboard lists last fetched from the server (one per LBType) and the list and row
    /// the player last opened, which the visited-restaurant screens read.
    /// </summary>
    public class Leaderboard
    {
        public enum LBType
        {
            Friends,
            Country,
            Global,
            League,
            Social,
        }

        /// <summary>
        /// One LB_PLAYER_LIST row.
        /// </summary>
        [Serializable]
        public class LBData
        {
            public string PLAYER_ID;
            public string PLAYER_NAME;
            public string PLAYER_AVATAR_URL;
            public string FB_ID;
            public string FB_IMG;
            public int RANK;
            public int PLAYER_LEVEL;
            public int UPGRADES;
            public int STARS;
            public long COINS;
            public List<DishLevels> DISH_LEVELS = new List<DishLevels>();
        }

        #region SINGLETON
        static Leaderboard sInstance;

        public static Leaderboard Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new Leaderboard();
                }
                return sInstance;
            }
        }
        #endregion

        #region Public Variables
        public List<LBData> _LBDataFriends = new List<LBData>();
        public List<LBData> _LBDataCountry = new List<LBData>();
        public List<LBData> _LBDataGlobal = new List<LBData>();
        public List<LBData> _LBDataLeague = new List<LBData>();

        public LBType _CurrentSelectedLBType = LBType.League;
        public int _CurrentSelectedRestoIndex;
        #endregion

        /// <summary>
        /// Replaces the list of that type with the rows of the answer; no rows (or none sent)
        /// empties it. Friends and Social share the friends list.
        /// </summary>
        public void UpdateLBData(LBType aType, List<GSData> aData)
        {
            List<LBData> lList = GetList(aType);
            lList.Clear();
            if (aData == null)
            {
                return;
            }
            for (int i = 0; i < aData.Count; i++)
            {
                lList.Add(JsonUtility.FromJson<LBData>(aData[i].JSON));
            }
        }

        public List<LBData> GetList(LBType aType)
        {
            switch (aType)
            {
                case LBType.Country:
                    return _LBDataCountry;
                case LBType.Global:
                    return _LBDataGlobal;
                case LBType.League:
                    return _LBDataLeague;
                default:
                    return _LBDataFriends;
            }
        }
    }
}
