/*
 * Holds the string constants for server event names, attribute names and data keys used with
 * GameSparks requests and responses. Since they are all const, they are static and compile-time,
 * so the Serializable attribute carries no values with instances.
 */
using GameSparks.Api.Requests;
using UnityEngine;

[System.Serializable]
public class GSKeys
{
    public const string EVENT_UPGRADE_DISH = "UPGRADE_DISH";
    public const string EVENT_SLOTSPIN = "SPINPAYOUT";
    public const string EVENT_ACTIVATE_PET = "ACTIVATE_PET";
    public const string EVENT_CURRENT_TIME = "GET_CURRENT_TIME";
    public const string EVENT_UNLOCK_PET = "UNLOCK_PET";
    public const string EVENT_SELECT_PET = "SELECT_PET";
    public const string EVENT_UPDATE_PET_XP = "UPGRADE_XP";
    public const string EVENT_UPGRADE_PET = "UPGRADE_PET";
    public const string EVENT_GET_DAILY_SPIN = "GET_DAILY_SPIN_REWARD";
    public const string EVENT_UPDATE_AVATAR = "UPDATE_PLAYER_AVATAR";
    /// <summary>
    /// These two event names end in a period, unlike the others, so any text appended to them
    /// follows the dot directly.
    /// </summary>
    public const string EVENT_GET_STAR_LEADERBOARD = "STAR_LEADERBOARD.COUNTRY.";
    public const string EVENT_GET_LEAGUE_LEADERBOARD = "UPGRADES_LB.BUCKET.";
    public const string EVENT_INCREMENT_SPIN_COUNT = "INCREMENT_SPIN_COUNT";
    public const string EVENT_PURCHASE_CHEST = "BUY_CHEST";

    /// <summary>
    /// Attribute names are case-sensitive strings; most are upper case, but ATTR_CHEST_TYPE is
    /// mixed case.
    /// </summary>
    public const string ATTR_DISH_ID = "DISH_ID";
    public const string ATTR_SPINOUTPUT = "SPINOUTPUT";
    public const string ATTR_SPINMULTIPLIER = "SPINMULTIPLIER";
    public const string ATTR_PET_TYPE = "TYPE";
    public const string ATTR_PLAYER_NAME = "PLAYERNAME";
    public const string ATTR_PLAYER_AVATARURL = "PLAYERAVATARURL";
    public const string ATTR_ATTACK_OUTCOME = "ATTACKOUTCOME";
    public const string ATTR_ATTACK_USERID = "ATTACKEDUSERID";
    public const string ATTR_ATTACK_DISHID = "ATTACK_DISH_ID";
    public const string ATTR_RAID_REWARD = "RAID_REWARD";
    public const string ATTR_CHEST_TYPE = "ChestType";

    /// <summary>
    /// The remaining keys name data entries rather than events or attributes.
    /// </summary>
    public const string UPGRADE_RETURN = "UPGRADE_RETURN";
    public const string REWARD_RETURN = "REWARD_RETURN";
    public const string DISH_INFO = "DISH_INFO";

    public const string ATTACK_RAID_DETAILS = "AttackRaidData";

    public const string REVENGE_HISTORY = "REVENGE_HISTORY";

    public const string PREDEFINED_BOT_LIST = "ATTACKABLE_BOTS_LIST";

    public const string IAP_PRODUCTS_KEY = "IAPProducts";

    public const string RETURNING_BONUS_KEY = "RETURNING_BONUS";
}
