using I2.Loc;
using UnityEngine;

namespace Mango
{
    /// <summary>
    /// Saved data is matched by field name, so renaming a field leaves older saved data unable to
    /// fill it. As a struct it is copied on assignment, so edit the stored instance, not a copy.
    /// </summary>
    [System.Serializable]
    public struct ScriptData
    {
        public int PLAYER_FOOD;
        public int PLAYER_LEVEL;
        public int PLAYER_RANK;
        public int PLAYER_XP;

        public int CURRENT_TIME; // THIS IS USED FOR CALCULATING IF THE TIMED REWARDS ARE AVAILABLE

        public int SPIN_ACTIVATED;                 // THIS IS USED TO KEEP TRACK OF IF THE FIRST FREE SPIN IS USED OR NOT. IF THE FIRST SPIN IS USED, REGENERATING SPIN TIME WILL START.
        public int SPIN_REGEN_TIME;                // THIS IS THE TIME LEFT FOR THE FREE SPIN TO REFILL.
        public int FREE_DAILY_SPIN_REMAINING_TIME; // THIS IS THE TIME LEFT FOR THE FIRST FREE SPIN EACH DAY TO BECOME AVAILABLE
        public int FREE_DAILY_SPIN_DAY_COUNTER;    // THIS IS USED TO KEEP TRACK OF THE CURRENT DAY OF SIX
        public int PAID_DAILY_SPIN_ATTEMPT_COUNTER;// THIS IS USED TO KEEP TRACK OF THE ATTEMPTS TO BUY PAID FOR SPINS - IAP SPINS

        public string SLOT_OUTPUT;

        /// <summary>
        /// In a default instance these arrays and the strings are null, not empty.
        /// </summary>
        public DishLevels[] DISH_LEVELS;

        public PetDetails[] PET_DATA;

        public CardData[] CARD_DATA;
        public BOT_RAID_DETAILS[] BOT_RAID_DETAILS;

        public string PLAYER_NAME;

        public string PLAYER_AVATAR_URL;
        public string PLAYER_COUNTRY;
        public string PLAYER_LEAGUE;
        public string UPGRADES;

        public int DISH_STATUS;
        public int LAST_LEVEL;
        public int IAP_PAID_SPIN;
        public int FTUE_COMPLETE;
    }

    [System.Serializable]
    public struct AttackRaidData
    {
        public string ID;
        public string BotID;
        public int timeOfRaid;
        public string RaiderName;
        public int RaidAmount;
        public string message;
        public int StarCount;
        public int PetActiveDuringAttack;
        public int PetLevelDuringAttack;
        public string DP;
        public int UID;
        /// <summary>
        /// A nested struct, so it is copied whenever the raid record is copied.
        /// </summary>
        public ATTACK_DETAILS Bot_Attack_Details;
    }

    [System.Serializable]
    public struct ATTACK_DETAILS
    {
        public string ID;
        public int LEVEL;
        public int ATTACK_RESULT;
        /// <summary>
        /// The field name is the serialized key, so its spelling must match the saved data.
        /// </summary>
        public DishLevels[] DISH_DEITAILS;
        public string TYPE;
        public string NAME;
        public int ATTACK_REWARD;
        public string DP;
        public int DISH_STATUS;
        public int BUNDLE_VERSION;
    }

    [System.Serializable]
    public struct BOTATTACKDETAILS
    {
        public int BOT_ID;
        public int LEVEL;
        /// <summary>
        /// Here dish details are a List, while ATTACK_DETAILS holds them in an array.
        /// </summary>
        public System.Collections.Generic.List<DishLevels> DISH_DEITAILS;
        public string TYPE;
        public string NAME;
    }

    [System.Serializable]
    public struct BOT_RAID_DETAILS
    {
        public int LEVEL;
        public int RAID_SUCCESS_COUNT;
        public int MULTIPLIER;
        public int TOTAL_RAID_COIN_COUNT;
        public int RAIDABLE_COIN_COUNT;
        public string TYPE;
        public string NAME;
        public string ID;
        public string DP;
    }

    [System.Serializable]
    public struct Friends
    {
        public string ID;
        public string NAME;
        public string DP;
        public int RANK;
    }

    [System.Serializable]
    public struct Currencies
    {
        public int EXTRA_SPINS;
        public int FREE_SPINS;
        /// <summary>
        /// Coins are a long so totals can pass int's limit of 2,147,483,647; narrowing to int can
        /// overflow.
        /// </summary>
        public long COINS;
        public int HATS;
        public int SHIELDS;
        public int STARS;
    }
}
