/*
 * this class will handle the ai raid functionality
 * all Ai implementation should be written over here
 */
using GameSparks.Api.Responses;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs one raid against a bot opponent: it splits the opponent's raidable coins into three chance
/// amounts, works out a pet bonus, and tracks the coins the player collects. GenerateRaid must run
/// first, since it fills _RaidCoinChancesList and PetReward, which GetWinAmountForThisRaid and
/// RewardUser later read. Each read is picked by _ChancesRemaining. ShowChanceImages updates the
/// chance icons and, once no chances remain, either plays the pet animation or shows the result
/// popup. The result popup then reports the earnings to the server and to analytics through
/// GetNextSpinAfterRaid.
/// </summary>
public class Raider : MonoBehaviour
{
    /// <summary>
    /// Counts down from 3 and selects which entry of _RaidCoinChancesList is paid next; 0, -1 and
    /// -2 have special meanings in ShowChanceImages.
    /// </summary>
    public int _ChancesRemaining = 3;
    /// <summary>
    /// Coin amounts for the three chances, already multiplied by the bot multiplier.
    /// GetWinAmountForThisRaid reads index _ChancesRemaining - 1.
    /// </summary>
    public List<int> _RaidCoinChancesList = new List<int>() { 0, 0, 0 };

    public UiEnemyRaid _RefUiEnemyRaid;

    private static Raider sInstance;
    /// <summary>
    /// Looks the instance up in the scene the first time it is asked for, if Awake has not set it
    /// yet, and keeps that object across scene loads.
    /// </summary>
    public static Raider Instance { get { if (sInstance == null) { sInstance = FindObjectOfType<Raider>(); if (sInstance != null) DontDestroyOnLoad(sInstance.gameObject); } return sInstance; } }

    public int _CoinsCollected;
    public int _CoinsToCollect;
    [HideInInspector]
    public AttackRaidDonePopup _mRaidDonePopup;

    public GameObject[] _ChanceImages;

    public float PetReward;

    //===================================================================================
    // Function : Initialize
    //===================================================================================
    /// <summary>
    /// Initializes variables and holds necessary information.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(this);

        // The first Raider to wake becomes the shared instance, and any later copy destroys its
        // own game object.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != sInstance)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // Each time the component is enabled, the raid starts again with three chances.
        _ChancesRemaining = 3;
    }

    private IEnumerator ShowFTUEPopup()
    {
        yield return new WaitForSeconds(1f);
        // Closing this popup only hides it; the raid info text is filled in after the popup is
        // created.
        FTUEPopup popup = PopupManager.Instance.ShowPopup("PfFTUEPopup", string.Empty, string.Empty, HideFTUEPopupOnRaidInfo, false) as FTUEPopup;
        popup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_RAID_INFO.ToString()));
    }

    /// <summary>
    /// Hides the FTUE popup on raid information.
    /// </summary>
    /// <param name="aResult"></param>
    private void HideFTUEPopupOnRaidInfo(int aResult)
    {
        PopupManager.Instance.Hide(false);
    }

    private void HideFTUEPopupOnRaidResult(int aResult)
    {
        PopupManager.Instance.Hide(false);
        // Closing the result popup chains into the raid done popup.
        StartCoroutine(ShowRaidDonePopup());
    }

    /// <summary>
    /// Shows the raid finish popup.
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowRaidDonePopup()
    {
        yield return new WaitForSeconds(1f);
        LeanTween.moveLocal(_RefUiEnemyRaid._RaidTopBar.gameObject, new Vector3(0, 600, 0f), 0.4f);
        // If fewer than 10 of the target coins are left uncollected, the popup gets true as its
        // first flag. For example, with 1000 to collect and 995 collected, 5 are left.
        if (_CoinsToCollect - _CoinsCollected < 10)
        {
            _mRaidDonePopup = PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty,
                                                      string.Empty, ResultRaidDonePopup, false) as AttackRaidDonePopup;
            // Both branches hide the popup's first button.
            _mRaidDonePopup._ButtonList[0].gameObject.SetActive(false);
            _mRaidDonePopup.SetRaidInfo(true, ProfileManager.Instance.pBetMultiplier, ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME, _CoinsCollected, false);
        }
        else
        {
            MasterAudioHelper.PlaySound("Raid complete (Celebration)", 1);
            _mRaidDonePopup = PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty,
                                                      string.Empty, ResultRaidDonePopup, false) as AttackRaidDonePopup;
            _mRaidDonePopup._ButtonList[0].gameObject.SetActive(false);
            _mRaidDonePopup.SetRaidInfo(false, ProfileManager.Instance.pBetMultiplier, ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME, _CoinsCollected,false);
        }
        // Earnings are reported as soon as the popup shows, not when it is dismissed.
        GetNextSpinAfterRaid();
    }
  

    /// <summary>
    /// Generates the coins for this raid on AI .
    /// </summary>
    public void GenerateRaid()
    {
        // The FTUE popup coroutine waits one second, so the coin set-up below finishes before the
        // popup appears.
        if (!ProfileManager.Instance._IsFTUEComplete)
        {
            StartCoroutine(ShowFTUEPopup());
        }
        int multiplier = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].MULTIPLIER;
        // The target counts every coin the bot holds, scaled by the multiplier. Only the first bot
        // entry is used.
        _CoinsToCollect = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT * multiplier;
        _CoinsCollected = 0;
        _RaidCoinChancesList = new List<int>() { 0, 0, 0 };

        float raidableCoinCount = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].RAIDABLE_COIN_COUNT;
        int raidSuccessCount = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].RAID_SUCCESS_COUNT;
        // With no raidable coins, the bot's whole coin count is used instead and three successes
        // are assumed.
        if (raidableCoinCount <= 0f)
        {
            raidableCoinCount = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT;
            raidSuccessCount = 3;
            Debug.Log("@@@@@@@@@@@ : Fake Raid Value USED  @@@@@@@@@@@@@@");
        }
        float BOT_FIRST_CHANCE = 0f;
        float BOT_SECOND_CHANCE = 0f;
        float BOT_THIRD_CHANCE = 0f;
        int[] raidSequeceTracker = new int[] { -1, -1, -1 };

        // Three successes: 15% (truncated), then 15% again, then the rest. For example, 1000 coins
        // gives 150, 150 and 700. Two successes: 150, 850 and 0. Any other count leaves all three
        // at zero.
        if(raidSuccessCount == 3)
        {
            BOT_FIRST_CHANCE = (int)(raidableCoinCount * 0.15f);
            BOT_SECOND_CHANCE = BOT_FIRST_CHANCE;
            BOT_THIRD_CHANCE = raidableCoinCount - (BOT_FIRST_CHANCE + BOT_SECOND_CHANCE);
        }else if(raidSuccessCount == 2)
        {
            BOT_FIRST_CHANCE = (int)(raidableCoinCount * 0.15f);
            BOT_SECOND_CHANCE = raidableCoinCount - BOT_FIRST_CHANCE;
            BOT_THIRD_CHANCE = 0;
        }

        // Draws a random order of 0, 1 and 2. A value already taken steps i back so that slot is
        // drawn again until every slot holds a distinct value.
        for (int i = 0; i < 3; i++)
        {
            bool IsNotOriginal = false;
            int val = UnityEngine.Random.Range(0, 3);
            for (int j = 0; j < 3; j++)
            {
                if (raidSequeceTracker[j] == val)
                {
                    i--;
                    IsNotOriginal = true;
                    break;
                }
            }
            if (!IsNotOriginal)
            {
                raidSequeceTracker[i] = val;
            }
        }
        // Each slot value is also the list index it writes to, so index 0 gets the first chance,
        // index 1 the second and index 2 the third, each times the multiplier.
        for (int i = 0; i < 3; i++)
        {
            if (raidSequeceTracker[i] == 0)
            {
                _RaidCoinChancesList[raidSequeceTracker[i]] = (int)(BOT_FIRST_CHANCE * multiplier);
            }
            else if (raidSequeceTracker[i] == 1)
            {
                _RaidCoinChancesList[raidSequeceTracker[i]] = (int)(BOT_SECOND_CHANCE * multiplier);
            }
            else
            {
                _RaidCoinChancesList[raidSequeceTracker[i]] = (int)(BOT_THIRD_CHANCE * multiplier);
            }
        }
        // The three amounts are put in random order here.
        _RaidCoinChancesList = Shuffle(_RaidCoinChancesList);

        if (ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData != null
            && ProfileManager.Instance._UserProfile._UserScriptData._SpinPayoutCardsRewardData.Count > 0)
        {
            // When spin payout card rewards are pending and slot 2 is empty, slot 1's amount moves
            // into slot 2. Slot 2 is the one read while three chances remain.
            if (_RaidCoinChancesList[2] <= 0)
            {
                _RaidCoinChancesList[2] = _RaidCoinChancesList[1];
                _RaidCoinChancesList[1] = 0;
            }
        }
        // PetReward is cleared on every raid, so it stays 0 unless an active, selected raid pet
        // matches.
        PetReward = 0;
        if (ProfileManager.Instance.IsPetSelected(PetType.Raid) && ProfileManager.Instance.IsActivePet(PetType.Raid))
        {
            for (int i = 0; i < ProfileManager.Instance._UserProfile._UserScriptData._PetData.Length; i++)
            {
                Debug.Log("TYPEEEEEEEEEEE " + ProfileManager.Instance._UserProfile._UserScriptData._PetData[i].TYPE);
                if (string.CompareOrdinal("RAID", ProfileManager.Instance._UserProfile._UserScriptData._PetData[i].TYPE) == 0)
                {
                    // The pet bonus is a percentage of the full split times the multiplier. For
                    // example, 1000 coins times 2 is 2000, and a REWARD of 10 gives 200. If
                    // several RAID entries exist, the last one wins.
                    PetReward = (BOT_FIRST_CHANCE + BOT_SECOND_CHANCE + BOT_THIRD_CHANCE);
                    PetReward = PetReward * multiplier;
                    Debug.Log("PET REWARD " + PetReward);                    
                    PetReward = PetReward * ProfileManager.Instance._UserProfile._UserScriptData._PetData[i].REWARD / 100.0f;
                }
            }
        }
    }


    /// <summary>
    /// One generator shared by every Shuffle call.
    /// </summary>
    private static System.Random rng = new System.Random();

    /// <summary>
    /// Fisher–Yates shuffle in place: each step swaps the last unshuffled item with a random
    /// earlier or same position. The same list is returned, and lists of 0 or 1 items are left
    /// unchanged.
    /// </summary>
    public List<T> Shuffle<T>(List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
        return list;
    }
    //===================================================================================
    // Function : ShowChanceImages
    //===================================================================================
    /// <summary>
    /// Shows the chance icons for DP.
    /// </summary>
    public void ShowChanceImages(int aIconsToShow)
    {

        // Any count of zero or less hides all three icons. Counts above 3 match no branch and
        // leave the icons as they are.
        if (aIconsToShow <= 0)
        {
            _ChanceImages[0].SetActive(false);
            _ChanceImages[1].SetActive(false);
            _ChanceImages[2].SetActive(false);
        }
        else if (aIconsToShow == 1)
        {
            _ChanceImages[0].SetActive(true);
            _ChanceImages[1].SetActive(false);
            _ChanceImages[2].SetActive(false);
        }
        else if (aIconsToShow == 2)
        {
            _ChanceImages[0].SetActive(true);
            _ChanceImages[1].SetActive(true);
            _ChanceImages[2].SetActive(false);
        }
        else if (aIconsToShow == 3)
        {
            _ChanceImages[0].SetActive(true);
            _ChanceImages[1].SetActive(true);
            _ChanceImages[2].SetActive(true);
        }

        if (_ChancesRemaining <= 0)
        {
            // With chances at exactly 0 and a raid pet active, the pet animation is scheduled
            // after one second instead of the result popup.
            if (_ChancesRemaining == 0 && IsRaidPetChance())
            {
                Invoke("ShowPet", 1f);
                LeanTween.moveLocal(_RefUiEnemyRaid._RaidTopBar.gameObject, new Vector3(0, 600, 0f), 0.4f);
                return;
            }
            else if (_ChancesRemaining >= -1)
            {
                _ChancesRemaining = -2;
                StartCoroutine(ShowRaidDonePopup());
            }
        }
    }

    public void GetNextSpinAfterRaid()
    {
        // The interruption type is set before the server request and cleared in its callback,
        // which marks the request as still in flight.
        InteruptionHandler.Instance.type = IntreputionTYPE.RAID_SPIN;
        // The reported earnings are the coins collected plus the pet bonus, with the bonus
        // truncated to int.
        GSHelper.Instance.SpinPayout("RRR", ProfileManager.Instance.pBetMultiplier, 0,
                                     ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].ID,
                                     -1, _CoinsCollected + (int)PetReward, -1, (LogEventResponse response) =>
        {
            Debug.Log("NEXT SLOT OUTPUT : " + ProfileManager.Instance._UserProfile._UserScriptData._SlotOutput);
            InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
            #region FIREBASE SPIN SLOT
            Dictionary<string, string> spinSlotParams = FireBaseAnalytics.Instance.DefaultParams();
            spinSlotParams.Add("outcome_combination", SlotSpinningHandler.Instance._PrevSlotOutput);
            spinSlotParams.Add("earning", "" + (_CoinsCollected + (int)PetReward));
            spinSlotParams.Add("chef_star_name", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME);
            spinSlotParams.Add("chef_star_balance", "" + ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT);
            spinSlotParams.Add("type", "source");
            FireBaseAnalytics.Instance.SendEvent("spin_slot", spinSlotParams);
            #endregion


            #region FIREBASE ADVANTAGE ROUND RESULT
            string userImage = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP;
            int isFBfriend = 1;
            // An opponent whose DP string contains "Image" or "image" is logged as not a Facebook
            // friend.
            if (userImage.Contains("Image") || userImage.Contains("image"))
            {
                isFBfriend = 0;
            }
            int isSuccessful = 1;
            // The raid counts as successful for analytics only when the bot allows three
            // successes.
            if (ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].RAID_SUCCESS_COUNT < 3)
            {
                isSuccessful = 0;
            }
            int isCrew = 0;
            if (ProfileManager.Instance.IsActivePet(PetType.Raid))
            {
                isCrew = 1;
            }
            Dictionary<string, string> advantageRoundParams = FireBaseAnalytics.Instance.DefaultParams();
            advantageRoundParams.Add("oppenent_name", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME);
            advantageRoundParams.Add("is_FBFriend", "" + isFBfriend);
            advantageRoundParams.Add("is_successful", "" + isSuccessful);
            // This earning value comes from the attack reward times the bet multiplier, not from
            // the raid coins.
            advantageRoundParams.Add("earning", "" + (ProfileManager.Instance._UserProfile._UserScriptData._AttackReward)*(ProfileManager.Instance.pBetMultiplier));
            advantageRoundParams.Add("successful_attempts", "" + ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].RAID_SUCCESS_COUNT);
            advantageRoundParams.Add("is_Crew", "" + isCrew);
            advantageRoundParams.Add("crew_food", "" + ProfileManager.Instance.pPetFood);
            advantageRoundParams.Add("crew_xp", "" + ProfileManager.Instance.pPetXp);
            advantageRoundParams.Add("type", "source");
            FireBaseAnalytics.Instance.SendEvent("advantage_round_result", advantageRoundParams);
            #endregion
        });

    }

    /// <summary>
    /// Add the coins on top of the existing ones.
    /// </summary>
    public void RewardUser()
    {
        // Adds the amount for the current chance. Callers must have run GenerateRaid and set
        // _ChancesRemaining first.
        _CoinsCollected += GetWinAmountForThisRaid();
    }

    /// <summary>
    /// Player results the raid done popup.
    /// </summary>
    /// <param name="aResult"></param>
    private void ResultRaidDonePopup(int aResult)
    {
        // Result 1 opens the Facebook connect popup. Result 2 plays the coin effect and then
        // closes the raid. Other results do nothing.
        if (aResult == 1)
        {
            GenericPopup popup = PopupManager.Instance.ShowPopup("PfConnectFBPopup",
                                                          I2Utility.Instance.GetTermValue(LocalizeKey.K_FB_CONNECT_BRAG_TITLE.ToString()),
                                                            I2Utility.Instance.GetTermValue(LocalizeKey.K_FB_CONNECT_BRAG_INFO.ToString()), ResultConnectFBPopup, false);
            popup.SetButtonText(I2Utility.Instance.GetTermValue(LocalizeKey.K_LOGIN_WITH_FACEBOOK.ToString()), null, null, null);
        }
        else if (aResult == 2)
        {
            Fx_Coin fxCoin = FxManager.Instance.GetFxInstance("FxCoin") as Fx_Coin;
            // The popup is hidden, the raid screen closed and sprite touch enabled again only
            // after the coin effect finishes.
            fxCoin.ShowCoinFx(350, () =>
            {
                PopupManager.Instance.Hide(true);
                UiEnemyRaid refUiEnemyRaid = FindObjectOfType<UiEnemyRaid>();
                refUiEnemyRaid.CloseScreen();
                GameKeys.SpriteTouchable = true;
            });
        }
    }
    /// <summary>
    /// Closes the raid screen and re-enables sprite touch without any popup or coin effect.
    /// </summary>
    public void FTUERaidDone()
    {
        UiEnemyRaid refUiEnemyRaid = FindObjectOfType<UiEnemyRaid>();
        refUiEnemyRaid.CloseScreen();
        GameKeys.SpriteTouchable = true;
    }
    /// <summary>
    /// Result Login popup.
    /// </summary>
    void ResultConnectFBPopup(int aResult)
    {
        // Result 0 only closes the popup; result 1 starts the Facebook login and then closes it.
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
        else if (aResult == 1)
        {
            FBHandler.Instance.FBLogin();
            PopupManager.Instance.Hide();
        }
    }

    private void ShowPet()
    {
        // Plays the pet animation on every raid spot not yet raided. Each spot gets its own
        // coroutine.
        for (int i = 0; i < _RefUiEnemyRaid._ArrayRaidDetails.Length; i++)
        {
            if(!_RefUiEnemyRaid._ArrayRaidDetails[i]._IsRaided)
            {
            StartCoroutine(_RefUiEnemyRaid.PlayRaidPetAnimation(i));
            }
        }
    }

    public bool IsRaidPetChance()
    {
        // The pet chance applies only after the normal chances are used up, and only when the raid
        // pet is both selected and active.
        return (_ChancesRemaining <= 0) &&
                ProfileManager.Instance.IsPetSelected(PetType.Raid) &&
                ProfileManager.Instance.IsActivePet(PetType.Raid);
    }

    public int GetWinAmountForThisRaid()
    {
        // The pet check comes first, so once chances reach zero the pet bonus is paid instead of a
        // list entry.
        if (IsRaidPetChance())
        {
            return (int)PetReward;
        }
        else if (_ChancesRemaining > 0)
        {
            // Chances 3, 2 and 1 map to list indexes 2, 1 and 0.
            return _RaidCoinChancesList[_ChancesRemaining - 1];
        }
        return 0;
    }
}
