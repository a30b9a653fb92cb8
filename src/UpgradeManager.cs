/*
 * Runs the dish upgrade and repair flow and the attack sequence for the restaurant screen. A dish
 * tap arrives through the static _UpgradeTapped action and charges coins. PlayBuildAnimation then
 * sends the dish to the server through GSHelper, and on the reply UpgradeResultRecivedFromGS logs
 * analytics and redraws the dish. When the level is complete and no build is still pending, it
 * raises _OnRestaurantFullyUpgraded, which leads through OnLevelUpgraded and ResultOnLevelUp to
 * waitTillLoad. A short coin balance chains the store popup, a rewarded-ad offer and the reward
 * popup through result callbacks that reuse the cost and index kept in fields. Attack plays the
 * raid against the selected enemy's dish, adds any attack-pet bonus and the bet multiplier, and
 * shows a done popup whose first display also asks the server for the next spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mango;
using I2.Loc;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;
using System;

/// <summary>
/// Subscribes to its static actions in OnEnable and unsubscribes in OnDisable, so only an enabled
/// instance handles taps and the level-up event. Most game state is read from and written to the
/// ProfileManager and RestaurantManager singletons; the fields below carry values between coroutine
/// steps and popup callbacks.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    /// <summary>
    /// Cached theme. Start fills it once ProfileManager has one, and each upgrade tap refreshes it.
    /// IsLastRestaurant, IsRestaurantFullyUpgraded and the dish redraw after a build read it, so
    /// calling them while it is still null throws.
    /// </summary>
    ThemeData _CurrThemeData;
    int mCurrIndex;

    /// <summary>
    /// Static, so callers can raise a dish tap without a reference to this component. The int is
    /// the dish index that OnUpgradeTapped uses to read the level and the cost table.
    /// </summary>
    public static UnityAction<int> _UpgradeTapped;
    public static UnityAction<int> _DamageTapped;
    public static UnityAction _OnRestaurantFullyUpgraded;
    /// <summary>
    /// Raised with false and the dish index when a build starts. It is raised with true when the
    /// build ends or is undone because the connection dropped, and UpgradeDishOnInterupt raises it
    /// with true for indices 0 to 4.
    /// </summary>
    public static UnityAction<bool, int> _OnDishUpgrade;

    /// <summary>
    /// Backing count of builds sent to the server. It is written only through isUpgrading, so
    /// GameKeys.Upgrading stays in step with it.
    /// </summary>
    private int mIsUpgrading = 0;

    /// <summary>
    /// Cost charged by the latest tap. The refund in PlayBuildAnimation and the analytics in
    /// UpgradeResultRecivedFromGS read this field rather than a value passed to them, so a later
    /// tap changes what an earlier build reports.
    /// </summary>
    int fixOrUpgradeCost = 0;
    int iUpgradeCost = 0;
    int iUpgradeIndex = 0;

    int lastDishStatus = 0;
    /// <summary>
    /// Dish effect and index of the latest build sent to the server, kept so UpgradeDishOnInterupt
    /// can resend the same request.
    /// </summary>
    Fx_DishUpgrade selectedDishFx;
    int selectedDishIndex;

    /// <summary>
    /// Rank taken at the start of Attack. The spin reply compares it with the current rank to
    /// decide whether to open the attack leaderboard.
    /// </summary>
    int lastRank = 0;

    /// <summary>
    /// attackIndex, attackSuccess, attackRewardCoin and attackGradual keep the last attack's
    /// outcome so ShowAttackDonePopupAfterFTUE can show the done popup after an FTUE popup closes.
    /// attackRewardCoin is stored before any pet bonus or bet multiplier is added.
    /// </summary>
    int attackIndex;
    bool attackSuccess;
    int attackRewardCoin;
    bool attackGradual;
    /// <summary>
    /// The done popup of the current attack. ShowAttackDonePopup creates it only while this is
    /// null. Attack destroys the previous one first, and a destroyed Unity object compares equal to
    /// null, so each attack creates a new popup and makes one spin request.
    /// </summary>
    AttackRaidDonePopup mAttackDonePopup;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // The theme is loaded elsewhere, so Start polls once per frame until ProfileManager
        // exposes it and then caches it.
        yield return new WaitUntil(() => ProfileManager.Instance._CurrThemeData != null);
        _CurrThemeData = ProfileManager.Instance._CurrThemeData;
    }

    void OnEnable()
    {
        _UpgradeTapped += OnUpgradeTapped;
        _OnRestaurantFullyUpgraded += OnLevelUpgraded;
        // The badge is refreshed every time the component is enabled, not only on the first
        // enable.
        RestaurantManager.Instance.UpdateBadge();
    }

    void OnDisable()
    {
        _UpgradeTapped -= OnUpgradeTapped;
        _OnRestaurantFullyUpgraded -= OnLevelUpgraded;
    }

    /// <summary>
    /// Setting 0 clears GameKeys.Upgrading and any other value, negative ones included, sets it.
    /// For example, 0 to 1 sets the flag, and 1 back to 0 clears it.
    /// </summary>
    private int isUpgrading
    {
        get => mIsUpgrading;
        set 
        {
            mIsUpgrading = value;
            if(mIsUpgrading == 0)
            {
                GameKeys.Upgrading = false;
            }
            else
            {
                GameKeys.Upgrading = true;
            }
        }
    }

    /// <summary>
    /// Chooses the cost from the dish's cost table at its current level. A damaged dish uses FC and
    /// any other dish uses UC; for example, a healthy dish at level 2 costs UpgradeCosts[2].UC. The
    /// cost and index are stored before the connection and last-restaurant checks, so even a
    /// refused tap overwrites them.
    /// </summary>
    void OnUpgradeTapped(int index)
    {
        _CurrThemeData = ProfileManager.Instance._CurrThemeData;
        int currValue = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(index);

        if (ProfileManager.Instance._UserProfile._UserScriptData.DishDammaged(index))
        {
            fixOrUpgradeCost = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[index].UpgradeCosts[currValue].FC;
        }
        else
        {
            fixOrUpgradeCost = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[index].UpgradeCosts[currValue].UC;
        }

        // The cost and the dish are kept so the store popup's result handler can retry the same
        // charge and build after the player buys coins.
        iUpgradeCost = fixOrUpgradeCost;
        iUpgradeIndex = index;

        // Leaves before any coins are taken. The interruption type is reset to NONE before its
        // popup is shown.
        if (!InternetReachabilityVerifier.Instance.CheckForInternet())
        {
            InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
            InteruptionHandler.Instance.ShowPopup();
            Debug.Log("Internet not avilable on click");

            return;
        }

        // IsLastRestaurant shows the final-level popup itself when it returns true, so the tap
        // simply ends here with nothing charged.
        if (IsLastRestaurant())
        {
            return;
        }

        // A negative amount asks ProfileManager to take coins, and a true result is treated as a
        // successful charge. Only then is the build started.
        if (ProfileManager.Instance.AddOrConsumeCoins(-fixOrUpgradeCost))
        {

            if (_OnDishUpgrade != null)
            {
                _OnDishUpgrade(false, index);
            }
            StartCoroutine(PlayBuildAnimation(index));

        }
        else
        {
            // The store popup's result goes to ResultStorePopup, which retries the charge with
            // iUpgradeCost and iUpgradeIndex.
            StorePopup storePopup = (StorePopup)PopupManager.Instance.ShowPopup("PfStorePopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_STORE.ToString()), string.Empty, ResultStorePopup, false);
            storePopup.ShowList(1);
        }
    }
    /// <summary>
    /// Result 0 closes the store popup first. The retry below runs for every result value.
    /// </summary>
    void ResultStorePopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide(false);
        }

        // Once the store closes, the same charge is tried again. A success starts the build as a
        // tap with enough coins does; only a failure goes on to offer a rewarded ad.
        if (!ProfileManager.Instance.AddOrConsumeCoins(-iUpgradeCost))
        {
            // Only the returned bool is used; IsAdAvailableResponse does nothing. The placement
            // name depends on the player's level. When no ad is available, the flow ends without a
            // further popup.
            bool IsAvailable = AdsManager.Instance.IsAdAvailable(IronSourceVideoAdsWrapper.Instance?.GetCoinPlacementName(ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel, true), true, IsAdAvailableResponse);

            if (IsAvailable)
            {
                string lTitle = I2Utility.Instance.GetTermValue("TITLE_NO_ENOUGH_COINS");
                string lDesc = I2Utility.Instance.GetTermValue("DES_NO_ENOUGH_COINS");

                var popup = PopupManager.Instance.ShowPopup("GenericPopup", lTitle, lDesc, ResultOnNotEnough, true);
                popup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_WATCH_AD"));
            }
        }
        else
        {
            if (_OnDishUpgrade != null)
            {
                _OnDishUpgrade(false, iUpgradeIndex);
            }
            StartCoroutine(PlayBuildAnimation(iUpgradeIndex));
        }
    }
    /// <summary>
    /// Result 0 closes the offer. Result 1 requests a rewarded ad, whose outcome goes to
    /// AdsResponse or, when the ad fails, to AdFailedCallback.
    /// </summary>
    void ResultOnNotEnough(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide(true);
        }

        if (aResult == 1)
        {
            AdsManager.Instance.ShowRewardedAds(AdsResponse, IronSourceVideoAdsWrapper.Instance.GetCoinPlacementName(ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel, true), AdFailedCallback);
        }

    }
    /// <summary>
    /// Shows only the outcome. No coins are added here; the reward is granted when the player
    /// presses the button on the success popup, in PopUpSuccessResponse.
    /// </summary>
    public void AdsResponse(bool isSuccessfull)
    {
        if (isSuccessfull)
        {
            string lTitle = I2Utility.Instance.GetTermValue("TITLE_GENERAL_SUCCESS");
            // The reward amount from the ad wrapper is inserted into the localized description.
            string lDesc = I2Utility.Instance.InsertValueInString(I2Utility.Instance.GetTermValue("DES_REWARD_COINS"), IronSourceVideoAdsWrapper.Instance.iCoinReward.ToString());

            var popup = PopupManager.Instance.ShowPopup("GenericPopup", lTitle, lDesc, PopUpSuccessResponse, true);
            popup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_COLLECT"));

        }
        else
        {
            string lTitle = I2Utility.Instance.GetTermValue("TITLE_GENERAL_FAIL");
            string lDesc = I2Utility.Instance.GetTermValue("DES_GENERAL_ERROR");

            var popup = PopupManager.Instance.ShowPopup("GenericPopup", lTitle, lDesc, PopUpFailedResponse, true);
            popup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
        }

    }

    /// <summary>
    /// Closes two popups and asks the server to add the reward. The local wallet is raised by
    /// iCoinReward only inside the server callback, while the analytics events and the coin effect
    /// run at once. The original upgrade is not retried here, so the player has to tap the dish
    /// again.
    /// </summary>
    void PopUpSuccessResponse(int iResult)
    {
        PopupManager.Instance.Hide(true);
        PopupManager.Instance.Hide(false);

        GSHelper.Instance.IncreaseCoins(response =>
        {
            ProfileManager.Instance._UserProfile._UserWallet.UpdateCoins(ProfileManager.Instance._UserProfile._UserWallet._Coins + IronSourceVideoAdsWrapper.Instance.iCoinReward);
        }, IronSourceVideoAdsWrapper.Instance.iCoinReward);

        Dictionary<string, string> adWatchParams = FireBaseAnalytics.Instance.DefaultParams();
        adWatchParams.Add("requested/served", "requested");
        adWatchParams.Add("placement_name", IronSourceVideoAdsWrapper.Instance.GetCoinPlacementName(ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel, true));
        adWatchParams.Add("currency_name", "Coins");
        adWatchParams.Add("quantity", IronSourceVideoAdsWrapper.Instance.iCoinReward.ToString());
        FireBaseAnalytics.Instance.SendEvent("ad_watch", adWatchParams);

        Dictionary<string, string> earnCurrencyParams = FireBaseAnalytics.Instance.DefaultParams();
        earnCurrencyParams.Add("currency_name", "coins");
        earnCurrencyParams.Add("quantity", IronSourceVideoAdsWrapper.Instance.iCoinReward.ToString());
        earnCurrencyParams.Add("source_name", "Ad");
        FireBaseAnalytics.Instance.SendEvent("earn_virtual_currency", earnCurrencyParams);

        Fx_Coin fxCoin = (Fx_Coin)FxManager.Instance.GetFxInstance("FxCoin");
        fxCoin.ShowCoinFx(350);
        return;

    }
    void PopUpFailedResponse(int iResult)
    {
        PopupManager.Instance.HideAll(false);

    }
    void IsAdAvailableResponse(int iResult)
    {

    }

    /// <summary>
    /// Closes the top popup and shows an error popup whose button closes every popup.
    /// </summary>
    void AdFailedCallback(IronSourceError error)
    {
        Debug.LogError("@@@: " + error.ToString());
        PopupManager.Instance.Hide(false);
        string lTitle = I2Utility.Instance.GetTermValue("TITLE_GENERAL_ERROR");
        string lDesc = I2Utility.Instance.GetTermValue("DES_ADS_NOT_AVAILABLE");

        var popup = PopupManager.Instance.ShowPopup("GenericPopup", lTitle, lDesc, (result) => { PopupManager.Instance.HideAll(false); return; }, true);
        popup.SetButtonText(I2Utility.Instance.GetTermValue("BUTTON_OKAY"));
    }

    /// <summary>
    /// Takes the build effect from FxManager, parents it to the theme UI at half scale and places
    /// it on the dish. After the 0.5 second wait the connection is checked again, because it can
    /// drop after the coins were taken on the tap.
    /// </summary>
    IEnumerator PlayBuildAnimation(int aIndex)
    {
        Fx_DishUpgrade dishFx = (Fx_DishUpgrade)FxManager.Instance.GetFxInstance("FxDishUpgrade1");
        dishFx.transform.SetParent(RestaurantManager.Instance._2DUiTheme.transform);
        dishFx.transform.localScale = Vector3.one * 0.5f;
        RestaurantManager.Instance._DishDetails[aIndex].SetPositionOfAnimation(dishFx.transform, 0, 2.4f);
        yield return new WaitForSeconds(0.5f);

        // lets check the internet
        if (!InternetReachabilityVerifier.Instance.CheckForInternet())
        {
            Debug.Log("Internet not avilable aftre start fx");
            dishFx.Hide();
            // Nothing reached the server, so the coins taken on the tap are given back.
            ProfileManager.Instance.AddOrConsumeCoins(fixOrUpgradeCost);
            if (_OnDishUpgrade != null)
            {
                _OnDishUpgrade(true, aIndex);
            }

            yield break;
        }

        // The dish's repair button and its sprite stay hidden until the server reply shows the
        // sprite again in UpgradeDish.
        RestaurantManager.Instance._FixButtons[aIndex].SetActive(false);

        lastDishStatus = ProfileManager.Instance._UserProfile._UserScriptData._DishStatus;
        RestaurantManager.Instance._DishDetails[aIndex]._DishSpriteRendere.gameObject.SetActive(false);

        // When IsLastRestaurant returns true it has already shown the final popup, and the dish is
        // not sent to the server.
        if (!IsLastRestaurant())
        {
            // isUpgrading counts builds sent to the server. It is decremented at the end of
            // UpgradeResultRecivedFromGS, so a level-complete transition waits until it returns to 0.
            isUpgrading += 1;

            selectedDishIndex = aIndex;
            selectedDishFx = dishFx;

            // Random.Range with ints excludes the upper bound, so each build gets a new value from
            // 0 to 9999.
            InteruptionHandler.UID = UnityEngine.Random.Range(0, 10000);

            UpgradeDish(aIndex, dishFx);
        }
    }

    /// <summary>
    /// Marks the interruption type DISH_UPGRADE while the request is pending and sends the dish
    /// index with the profile's current dish status. Only a reply without errors is handled. An
    /// error reply changes nothing here, so the type stays DISH_UPGRADE and isUpgrading keeps its
    /// increment.
    /// </summary>
    void UpgradeDish(int aIndex, Fx_DishUpgrade dishFx)
    {
        InteruptionHandler.Instance.type = IntreputionTYPE.DISH_UPGRADE;

        // Captured by the callback. It turns false when RestaurantManager reports _IsUpdateSuccess
        // as 0, and it then decides whether a star effect is shown.
        bool isUpdateSuccess = true;

        GSHelper.Instance.UpdgradeDish(aIndex, ProfileManager.Instance._UserProfile._UserScriptData._DishStatus, response =>
        {
            if (!response.HasErrors)
            {
                RestaurantManager.Instance._DishDetails[aIndex]._FixButton.SetActive(false);
                RestaurantManager.Instance._DishDetails[aIndex]._DishSpriteRendere.gameObject.SetActive(true);

                // _IsUpdateSuccess is read after the reply. A value of 0 shows the dish-status
                // popup and suppresses the star effect, but the result coroutine still runs.
                if (RestaurantManager.Instance._IsUpdateSuccess == 0)
                {
                    isUpdateSuccess = false;
                    Debug.Log("DISH STATUS CHANGE  WHILE UPDATING");
                    PopupManager.Instance.ShowPopup("GenericPopup",
                        I2Utility.Instance.GetTermValue("TITLE_DISH_STATUS_INFO"),
                        I2Utility.Instance.GetTermValue("DES_DISH_STATUS"),
                        aResult =>
                        {
                            PopupManager.Instance.Hide(false);
                        }, true);
                }

                if (ProfileManager._CoinUpdate != null)
                    ProfileManager._CoinUpdate();

                InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
                RestaurantManager.Instance.UpdateBadge();

                // Started only from the success path, so analytics, the dish redraw and the
                // isUpgrading decrement all depend on an error-free reply.
                StartCoroutine(UpgradeResultRecivedFromGS(isUpdateSuccess, aIndex, dishFx));
            }
        });
    }

    /// <summary>
    /// When the level is already complete, touch and swipe are turned off and the league button and
    /// restaurant canvas are hidden before the waits below. The player then cannot act while the
    /// level-up is prepared.
    /// </summary>
    IEnumerator UpgradeResultRecivedFromGS(bool isUpdateSuccess, int aIndex, Fx_DishUpgrade dishFx)
    {
        if (RestaurantManager.Instance._IsLevelComplete)
        {
            if (UiTopBar._HideLeagueButton != null)
            {
                UiTopBar._HideLeagueButton(false);
            }
            getUiGamePlay()._CameraController._RefUiRestaurant._UiCanvasObject.SetActive(false);

            GameKeys.SpriteTouchable = false;
            GameKeys.SwipeFunctionality = false;
        }

        // The event name depends on whether the dish's repair button is active in the hierarchy at
        // this point. The level label is pLevel, a dot and the theme-order entry at pLevel - 1;
        // for pLevel 3, that is "3." followed by _ThemeOrderDataList[2].
        if (RestaurantManager.Instance._DishDetails[aIndex]._FixButton.activeInHierarchy)
        {
            AnalyticsCheck.Instance.LogEvent("Dish_Repair", ProfileManager.Instance.pLevel + "." +
                                                                StaticGameData.Instance._ThemeOrderDataList[ProfileManager.Instance.pLevel - 1],
                                                                 ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[aIndex]._DishName,
                                                                 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                                 string.Empty, string.Empty, "Source",
                                                                 ProfileManager.Instance.pCoin.ToString(),
                                                                 ProfileManager.Instance.pSpins.ToString(),
                                                                 ProfileManager.Instance.pStar.ToString(),
                                                                 ProfileManager.Instance.pShield.ToString(),
                                                                 ProfileManager.Instance.pRank.ToString());
        }
        else
        {
            AnalyticsCheck.Instance.LogEvent("Dish_Upgrade", ProfileManager.Instance.pLevel + "." +
                                                                StaticGameData.Instance._ThemeOrderDataList[ProfileManager.Instance.pLevel - 1],
                                                                 ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[aIndex]._DishName,
                                                                 string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                                 string.Empty, string.Empty, "Source",
                                                                 ProfileManager.Instance.pCoin.ToString(),
                                                                 ProfileManager.Instance.pSpins.ToString(),
                                                                 ProfileManager.Instance.pStar.ToString(),
                                                                 ProfileManager.Instance.pShield.ToString(),
                                                                 ProfileManager.Instance.pRank.ToString());
        }


        // dish_stage is read after the server reply, so it reports the new level. cost reports the
        // shared fixOrUpgradeCost.
        Dictionary<string, string> upgradeDishParams = FireBaseAnalytics.Instance.DefaultParams();
        upgradeDishParams.Add("dish_name", ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[aIndex]._DishName);
        upgradeDishParams.Add("dish_stage", ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(aIndex).ToString());
        upgradeDishParams.Add("cost", fixOrUpgradeCost.ToString());
        upgradeDishParams.Add("type", "source");
        FireBaseAnalytics.Instance.SendEvent("upgrade_dish", upgradeDishParams);

        Dictionary<string, string> earnStarsParams = FireBaseAnalytics.Instance.DefaultParams();
        earnStarsParams.Add("source_name", "Upgrade");
        earnStarsParams.Add("quantity", "1");
        FireBaseAnalytics.Instance.SendEvent("earn_stars", earnStarsParams);


        Dictionary<string, string> spendCurrencyParams = FireBaseAnalytics.Instance.DefaultParams();
        spendCurrencyParams.Add("currency_name", "Coins");
        spendCurrencyParams.Add("quantity", fixOrUpgradeCost.ToString());
        spendCurrencyParams.Add("type", "sink");
        spendCurrencyParams.Add("source_name", "dish upgrade");
        FireBaseAnalytics.Instance.SendEvent("spend_virtual_currency", spendCurrencyParams);

        // The dish is redrawn at its new level before the true _OnDishUpgrade is raised half a
        // second later.
        int currValue = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(aIndex);
        RestaurantManager.Instance._DishDetails[aIndex].UpdateInfo(aIndex, _CurrThemeData, currValue, true);

        yield return new WaitForSeconds(0.5f);
        if (_OnDishUpgrade != null)
        {
            _OnDishUpgrade(true, aIndex);
        }

        Fx_Star starEffect = null;

        // The star is placed 2 units above the dish's local position in the theme UI. It appears
        // only when the server did not report a status change.
        if (isUpdateSuccess)
        {
            Vector3 pos = RestaurantManager.Instance._DishDetails[aIndex].transform.localPosition;
            pos.y += 2;
            starEffect = (Fx_Star)FxManager.Instance.GetFxInstance("FxStar");
            starEffect.transform.SetParent(RestaurantManager.Instance._2DUiTheme.transform);
            starEffect.transform.localScale = Vector3.one;
            starEffect.transform.localPosition = pos;
            starEffect.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);

        dishFx.Hide();

        yield return new WaitForSeconds(0.5f);
        // The decrement comes after the build effect has been hidden, about 2 seconds of waits
        // into this coroutine. With two overlapping builds the count goes 2, then 1, and only the
        // second finisher reaches 0.
        isUpgrading -= 1;

        if (starEffect != null)
        {
            starEffect.Hide();
        }

        // Only the build that brings the count to 0 on a completed level starts the level-up. It
        // lowers _StarToHold by one, deletes the "lbPlayerPositions" preference, waits 0.2 seconds
        // and raises _OnRestaurantFullyUpgraded, which an enabled instance handles in
        // OnLevelUpgraded.
        if (RestaurantManager.Instance._IsLevelComplete && isUpgrading == 0)
        {
            SlotSpinningHandler.Instance._StarToHold--;
            if (UserWallet.OnFieldUpdation != null)
            {
                UserWallet.OnFieldUpdation();
            }
            PlayerPrefsPlus.DeleteKey("lbPlayerPositions");
            GameKeys.SpriteTouchable = false;

            yield return new WaitForSeconds(0.2f);
            if (_OnRestaurantFullyUpgraded != null)
            {
                _OnRestaurantFullyUpgraded();
            }
        }
        else
        {
            // In every other case _StarToHold is reset to 0. A FOOD dish gets the smoke effect and
            // a DRINK dish the bubble effect; other dish types get none.
            SlotSpinningHandler.Instance._StarToHold = 0;
            if (UserWallet.OnFieldUpdation != null)
            {
                UserWallet.OnFieldUpdation();
            }
            if (ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[aIndex]._DISHTYPE == DISHTYPE.FOOD)
            {
                RestaurantManager.Instance._DishDetails[aIndex].SetFxOnDish(RestaurantManager.Instance._SmokeFx);
            }
            else if (ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[aIndex]._DISHTYPE == DISHTYPE.DRINK)
            {
                RestaurantManager.Instance._DishDetails[aIndex].SetFxOnDish(RestaurantManager.Instance._BubbleFx);
            }
        }
    }

    /// <summary>
    /// Resends the remembered dish without changing isUpgrading, so the earlier increment is the
    /// one that the reply later decrements. The true notification goes to indices 0 to 4 whatever
    /// the number of dishes.
    /// </summary>
    public void UpgradeDishOnInterupt()
    {
        UpgradeDish(selectedDishIndex, selectedDishFx);
        for (int i = 0; i < 5; i++)
        {
            if (_OnDishUpgrade != null)
            {
                _OnDishUpgrade(true, i);
            }
        }
    }

    /// <summary>
    /// The local changes happen only in the server callback. There, every dish sprite is cleared
    /// and the profile's dish data is reset.
    /// </summary>
    public void ResetDishes()
    {
        GSHelper.Instance.ResetDishes(response =>
        {
            for (int i = 0; i < RestaurantManager.Instance._DishDetails.Length; i++)
            {
                ProfileManager.Instance._UserProfile._UserScriptData.ResetDishes();
                RestaurantManager.Instance._DishDetails[i]._DishSpriteRendere.sprite = null;
            }
        });
    }
    /// <summary>
    /// Returns early when the level stored under "GameItemLevel" plus the index is 0 or less, or
    /// when AddOrConsumeShield(-1) returns true. Otherwise it redraws the dish with the profile's
    /// DishLevel for that index.
    /// </summary>
    void OnDamageTapped(int index)
    {
        _CurrThemeData = ProfileManager.Instance._CurrThemeData;

        int aCurrLevel = PlayerPrefsPlus.GetInt("GameItemLevel" + index, 0);

        if (aCurrLevel <= 0 || ProfileManager.Instance.AddOrConsumeShield(-1))
        {
            return;
        }
        aCurrLevel--;
        aCurrLevel = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(index);
        RestaurantManager.Instance._DishDetails[index].UpdateInfo(index, _CurrThemeData, aCurrLevel, false);
    }



    /// <summary>
    /// Dish index recorded when the done popup is first created and later sent to SpinPayout.
    /// </summary>
    int tappedIndex;
    UiGameplay _uiGamePlay;

    /// <summary>
    /// The server's _AttackResult chooses the path. 0 plays the rat caught in a trap, with no
    /// damage. Any other value plays the throw and spoils the enemy's dish. Both paths take the
    /// reward from _AttackReward and store the outcome in the attack fields. The pet bonus and bet
    /// multiplier are applied afterwards to the local rewardCoin.
    /// </summary>
    public IEnumerator Attack(int aIndex)
    {
        lastRank = ProfileManager.Instance.pRank;
        if (mAttackDonePopup != null)
        {
            Destroy(mAttackDonePopup.gameObject);
        }

        mCurrIndex = aIndex;

        int attackOutCome = ProfileManager.Instance._UserProfile._UserScriptData._AttackResult;

        yield return new WaitForEndOfFrame();

        int rewardCoin = 0;
        bool isSuccessful = false;

        // Damage flag of this dish for the enemy at _EnemySelectedIndex. It decides the dish
        // colour and whether the dish's own damage emoji is reused.
        bool bDishAlreadyDamaged = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].DAMAGE == 1;
        RestaurantManager.Instance._DishDetails[aIndex]._DishSpriteRendere.enabled = false;

        ThemeData enemyThemeData = RestaurantManager.Instance._DishDetails[aIndex]._CurrThemeData;

        SetDishColorInAnimation(bDishAlreadyDamaged, aIndex);

        RestaurantManager.Instance._RatBackJump.EnableEmojiSetup(bDishAlreadyDamaged);
        Sprite emojiLand = GetRandomEmoji(aIndex, bDishAlreadyDamaged);
        Sprite emojiLand_BG = GetRandomEmojiBG(aIndex, bDishAlreadyDamaged);

        if (attackOutCome == 0)
        {
            MasterAudioHelper.StopSound("Rat_jugling_tomato");

            RestaurantManager.Instance._RatBackJump.SetupAttackAnimation(RestaurantManager.Instance._DishDetails[aIndex].transform.position,
                                                                            RestaurantManager.Instance._DishDetails[aIndex]._SpriteCurrentDish,
                                                                            null,
                                                                            emojiLand,
                                                                            emojiLand_BG,
                                                                            RestaurantManager.Instance._DishDetails[aIndex].GetDamageEmoji().transform.position,
                                                                            RestaurantManager.Instance._DishDetails[aIndex].transform.localScale);
            // The direction passed is whether the dish sits left of its parent's origin (local x
            // below 0).
            RestaurantManager.Instance._RatBackJump.RatInTrap(RestaurantManager.Instance._DishDetails[aIndex].transform.localPosition.x < 0);

            yield return new WaitForSeconds(1f);
            RestaurantManager.Instance._RatBackJump.PlayShieldBellAnimation();
            yield return new WaitUntil(() => RatBackJump._IsInTrap == true);
            MasterAudioHelper.PlaySound("Spoiling Failed");

            yield return new WaitForSeconds(1f);

            rewardCoin = ProfileManager.Instance._UserProfile._UserScriptData._AttackReward;

            yield return new WaitForSeconds(1f);
            isSuccessful = false;
            attackIndex = aIndex;
            attackSuccess = isSuccessful;
            attackRewardCoin = rewardCoin;
            attackGradual = false;

            // During the FTUE the done popup is not shown here. The FTUE popup's handler shows it
            // later from the stored attack fields.
            if (!ProfileManager.Instance._IsFTUEComplete)
            {
                FTUEPopup ftuePopup = PopupManager.Instance.ShowPopup("PfFTUEPopup", string.Empty, string.Empty, HideFTUEPopupOnAttack2Result, false) as FTUEPopup;
                ftuePopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_ATTACK_2_RESULT.ToString()));
            }
        }
        else
        {
            MasterAudioHelper.StopSound("Rat_jugling_tomato");

            Sprite spoiltDish = null;
            // The spoiled image is two levels below the enemy dish's level. Level 5 uses
            // _DishDetailList[3], while level 1 gives -1 and falls back to the theme's zero-level
            // dish image.
            int currLevel = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].LEVEL;
            currLevel -= 2;
            if (currLevel < 0)
            {
                currLevel = 0;
                // The sprite loads asynchronously, so the load is waited for before
                // SetupAttackAnimation takes spoiltDish.
                yield return StartCoroutine(ResourceManager.Instance.GetSprite(enemyThemeData._FolderPath, enemyThemeData._ZeroLevelDishDetail._ImageUrl, (s) => { spoiltDish = s; }));
            }
            else
            {
                yield return StartCoroutine(ResourceManager.Instance.GetSprite(enemyThemeData._FolderPath, enemyThemeData._RestaurantDishDetail[aIndex]._DishDetailList[currLevel]._ImageUrl, (s) => { spoiltDish = s; }));
            }

            RestaurantManager.Instance._RatBackJump.SetupAttackAnimation(RestaurantManager.Instance._DishDetails[aIndex].transform.position, 
                                                                            RestaurantManager.Instance._DishDetails[aIndex]._SpriteCurrentDish,
                                                                            spoiltDish, 
                                                                            emojiLand, 
                                                                            emojiLand_BG, 
                                                                            RestaurantManager.Instance._DishDetails[aIndex].GetDamageEmoji().transform.position,
                                                                            RestaurantManager.Instance._DishDetails[aIndex].transform.localScale);
            RestaurantManager.Instance._RatBackJump.RatGoingToJump(RestaurantManager.Instance._DishDetails[aIndex].transform.localPosition.x < 0);

            yield return new WaitForSeconds(0.5f);
            RestaurantManager.Instance._DishDetails[aIndex].ShowHideFxOnDish(false);

            // RatBackJump sets these static flags as its animation goes on. Each wait ends only
            // when the animation reaches that step.
            yield return new WaitUntil(() => RatBackJump._IsOutOfScreen == true);

            // With false, the index is not read, so -1 is passed. The emoji and background are the
            // sprites that follow the ones currently on the rat.
            emojiLand = GetRandomEmoji(-1, false);
            emojiLand_BG = GetRandomEmojiBG(-1, false);

            RestaurantManager.Instance._RatBackJump.SetupEmoji(emojiLand, emojiLand_BG);
            RestaurantManager.Instance._RatBackJump.EnableEmojiSetup(true);

            yield return new WaitUntil(() => RatBackJump._IsThrowCompleted == true);

            // The enemy's dish level drops only after the throw has finished, so the redraw in
            // DamageDone lines up with the splat.
            DamageDone(aIndex);

            yield return new WaitForSeconds(0.005f);
            MasterAudioHelper.PlaySound("Toamato Splat");

            yield return new WaitForSeconds(1f);

            RestaurantManager.Instance._DishDetails[aIndex].SetDamgeDishColor();

            rewardCoin = ProfileManager.Instance._UserProfile._UserScriptData._AttackReward;

            yield return new WaitForSeconds(1f);
            isSuccessful = true;
            attackIndex = aIndex;
            attackSuccess = isSuccessful;
            attackRewardCoin = rewardCoin;
            attackGradual = false;

            if (!ProfileManager.Instance._IsFTUEComplete)
            {
                FTUEPopup ftuePopup = PopupManager.Instance.ShowPopup("PfFTUEPopup", string.Empty, string.Empty, HideFTUEPopupOnAttack1Result, false) as FTUEPopup;
                ftuePopup._TextPopup.text = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_FTUE_ATTACK_1_RESULT.ToString()));
            }
        }
        int petReward = 0;
        // Only an attack pet that is both selected and active adds a bonus. In that branch the
        // done popup is shown once the bonus is added, before the _AmountText tweens.
        if (ProfileManager.Instance.IsPetSelected(PetType.Attack) && ProfileManager.Instance.IsActivePet(PetType.Attack))
        {
            for (int i = 0; i < ProfileManager.Instance._UserProfile._UserScriptData._PetData.Length; i++)
            {
                Debug.Log("TYPEEEEEEEEEEE " + ProfileManager.Instance._UserProfile._UserScriptData._PetData[i].TYPE);
                if (string.CompareOrdinal("ATTACK", ProfileManager.Instance._UserProfile._UserScriptData._PetData[i].TYPE) == 0)
                {
                    MasterAudioHelper.PlaySound("Monkey while Raiding");
                    yield return new WaitForSeconds(1.3f);

                    RestaurantManager.Instance.PlayAttackPetAnimation();

                    Vector3 pos = RestaurantManager.Instance._PetRewardAnimText.transform.localPosition;

                    // Integer arithmetic truncates toward zero; 1000 coins with REWARD 25 gives
                    // 250, and 150 with 33 gives 4950 / 100 = 49. Each pet entry whose TYPE is
                    // "ATTACK" runs this block and adds its share of the running total.
                    petReward = (rewardCoin * ProfileManager.Instance._UserProfile._UserScriptData._PetData[i].REWARD) / 100;

                    yield return new WaitForSeconds(1.5f);

                    RestaurantManager.Instance._PetRewardAnimText.text = petReward.ToString();
                    RestaurantManager.Instance._PetRewardAnimText.gameObject.SetActive(true);
                    RestaurantManager.Instance._PetRewardAnimBG.gameObject.SetActive(true);

                    LeanTween.scale(RestaurantManager.Instance._PetRewardAnimText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
                    LeanTween.scale(RestaurantManager.Instance._PetRewardAnimBG.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();

                    yield return new WaitForSeconds(1f);

                    RestaurantManager.Instance._PetRewardAnimBG.gameObject.SetActive(false);
                    LeanTween.move(RestaurantManager.Instance._PetRewardAnimText.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.3f);
                    LeanTween.scale(RestaurantManager.Instance._PetRewardAnimText.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.3f);

                    GameObject poof = Instantiate(RestaurantManager.Instance._PoofEffect, RestaurantManager.Instance._UiResaurant._UiAttack.transform);

                    yield return new WaitForSeconds(0.3f);
                    RestaurantManager.Instance._PetRewardAnimText.gameObject.SetActive(false);
                    RestaurantManager.Instance._PetRewardAnimText.transform.localPosition = pos;
                    RestaurantManager.Instance._PetRewardAnimText.transform.localScale = Vector3.one;

                    rewardCoin += petReward;
                    // This call is not gated on the FTUE being complete. After the first call the
                    // popup already exists, so later calls only update its info.
                    ShowAttackDonePopup(aIndex, isSuccessful, rewardCoin, false);

                    LeanTween.scale(mAttackDonePopup._AmountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
                    yield return new WaitForSeconds(0.5f);

                    LeanTween.scale(mAttackDonePopup._AmountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
                    yield return new WaitForSeconds(0.25f);
                    yield return new WaitForSeconds(0.5f);

                    Destroy(poof.gameObject);
                }
            }
        }
        else
        {
            // Without an attack pet, the popup is shown here only after the FTUE. During the FTUE
            // it is shown later by the FTUE popup's handler.
            if (ProfileManager.Instance._IsFTUEComplete)
            {
                ShowAttackDonePopup(aIndex, isSuccessful, rewardCoin, false);
            }
        }

        yield return new WaitForSeconds(2f);
        // With a multiplier above 1, the bet panel flies into the amount text and is put back. The
        // reward is then multiplied and shown with the gradual flag; for example, 1200 coins at ×3
        // become 3600. mAttackDonePopup must already exist when this runs.
        if (ProfileManager.Instance.pBetMultiplier > 1)
        {
            var betPanelPos = mAttackDonePopup.BetPanel.transform.position;
            LeanTween.move(mAttackDonePopup.BetPanel.gameObject, mAttackDonePopup._AmountText.transform.position, 0.3f).setEaseInOutBack();
            LeanTween.scale(mAttackDonePopup.BetPanel.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 0.3f).setEaseInOutBack();
            yield return new WaitForSeconds(0.3f);
            mAttackDonePopup.BetPanel.transform.localScale = Vector3.one;
            mAttackDonePopup.BetPanel.transform.position = betPanelPos;
            rewardCoin = rewardCoin * ProfileManager.Instance.pBetMultiplier;
            ShowAttackDonePopup(aIndex, isSuccessful, rewardCoin, true);
            mAttackDonePopup.BetPanel.gameObject.SetActive(false);

            LeanTween.scale(mAttackDonePopup._AmountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
            yield return new WaitForSeconds(0.5f);
            LeanTween.scale(mAttackDonePopup._AmountText.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f).setEasePunch();
        }
    }

    /// <summary>
    /// Sends the rat animation the dish's normal colour, or its damage colour when the dish was
    /// already damaged, and always the damage colour as the second value. An already damaged dish
    /// also has its emoji hidden.
    /// </summary>
    private void SetDishColorInAnimation(bool shouldSetDamagedColor, int index)
    {
        Color aDishColor = RestaurantManager.Instance._DishDetails[index].GetNoramlDishColor();
        if (shouldSetDamagedColor)
        {
            aDishColor = RestaurantManager.Instance._DishDetails[index].GetDamgeDishColor();
            RestaurantManager.Instance._DishDetails[index].EnableEmoji(false);
        }

        RestaurantManager.Instance._RatBackJump.SetupDishColor(aDishColor, RestaurantManager.Instance._DishDetails[index].GetDamgeDishColor());
    }

    /// <summary>
    /// For a damaged dish this returns that dish's own damage emoji. Otherwise it asks
    /// RestaurantManager.GetNextSprite with the emoji list and the sprite now on the rat's emoji
    /// renderer, and the index is ignored.
    /// </summary>
    Sprite GetRandomEmoji(int iIndex, bool bDishAlreadyDamaged)
    {
        if (bDishAlreadyDamaged)
        {
            return RestaurantManager.Instance._DishDetails[iIndex].GetDamageEmoji().sprite;
        }

        return RestaurantManager.Instance.GetNextSprite(RestaurantManager.Instance.sprites_Emojis, RestaurantManager.Instance._RatBackJump.spriteRenderer_Emoji.sprite);
    }

    Sprite GetRandomEmojiBG(int iIndex, bool bDishAlreadyDamaged)
    {
        if (bDishAlreadyDamaged)
        {
            return RestaurantManager.Instance._DishDetails[iIndex].GetDamageEmojiBG().sprite;
        }
        return RestaurantManager.Instance.GetNextSprite(RestaurantManager.Instance.sprites_Emoji_BGs, RestaurantManager.Instance._RatBackJump.spriteRenderer_Emoji_BG.sprite);
    }

    public void ShowAttackDonePopupAfterFTUE()
    {
        ShowAttackDonePopup(attackIndex, attackSuccess, attackRewardCoin, attackGradual);
    }
    
    /// <summary>
    /// The first call of an attack creates the popup and hides its first button. It removes the
    /// selected enemy from _AttackOnlyData when the enemy UID and index are not -1 and the list is
    /// not empty, records the dish index and requests the next spin. Each call then refreshes the
    /// popup with the outcome, the bet multiplier, the enemy name and the amount.
    /// </summary>
    void ShowAttackDonePopup(int aIndex, bool aIsSuccess, int aRewardValue, bool aIsGradual)
    {
        if (mAttackDonePopup == null)
        {
            mAttackDonePopup = PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty, string.Empty, ResultAttackDonePopup, false) as AttackRaidDonePopup;
            mAttackDonePopup._ButtonList[0].gameObject.SetActive(false);
            if ((RestaurantManager.Instance._SelectedEnemyUID != -1) && (ProfileManager.Instance._UserProfile._UserScriptData._AttackOnlyData.Count > 0) && (RestaurantManager.Instance._SelectedEnemyIndex != -1))
            {
                ProfileManager.Instance._UserProfile._UserScriptData._AttackOnlyData.RemoveAt(RestaurantManager.Instance._SelectedEnemyIndex);
            }

            tappedIndex = aIndex;

            GetNextSpinAfterAttack();
        }
        mAttackDonePopup.SetInfo(aIsSuccess, ProfileManager.Instance.pBetMultiplier, ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].NAME, aRewardValue, aIsGradual);
    }

    /// <summary>
    /// In a forced FTUE the step is completed instead of showing the done popup.
    /// </summary>
    void HideFTUEPopupOnAttack1Result(int aResult)
    {
        PopupManager.Instance.Hide(false);
        if (FTUEManager.Instance.IsForcedFTUE())
        {
            FTUEManager.Instance.FTUEStepComplete();
        }
        else
        {
            RestaurantManager.Instance._UpgradeManager.ShowAttackDonePopupAfterFTUE();
        }
    }

    void HideFTUEPopupOnAttack2Result(int aResult)
    {
        PopupManager.Instance.Hide(false);
        RestaurantManager.Instance._UpgradeManager.ShowAttackDonePopupAfterFTUE();
    }

    /// <summary>
    /// Marks the interruption type ATTACK_SPIN until the reply. The request sends the bet
    /// multiplier, the attack result, the selected enemy's ID, the dish index and the enemy UID.
    /// </summary>
    public void GetNextSpinAfterAttack()
    {
        InteruptionHandler.Instance.type = IntreputionTYPE.ATTACK_SPIN;

        GSHelper.Instance.SpinPayout("AAA", ProfileManager.Instance.pBetMultiplier
                                      , ProfileManager.Instance._UserProfile._UserScriptData._AttackResult
                                      , ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].ID
                                      , tappedIndex, 0, RestaurantManager.Instance._SelectedEnemyUID, response =>
                                      {
                                          InteruptionHandler.Instance.type = IntreputionTYPE.NONE;
                                          Debug.Log("NEXT SLOT OUTPUT : " + ProfileManager.Instance._UserProfile._UserScriptData._SlotOutput);
                                          // The selected enemy index is reset to 0 here. The
                                          // swap_the_dish event below therefore reads enemy entry
                                          // 0 of _EnemiesAttackData.
                                          ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex = 0;

                                          if (lastRank != ProfileManager.Instance.pRank)
                                          {
                                              RestaurantManager.Instance._UiResaurant._AttackLeaderBoard.SetActive(true);
                                          }
                                          RestaurantManager.Instance._SelectedEnemyIndex = -1;
                                          Dictionary<string, string> spinSlotParams = FireBaseAnalytics.Instance.DefaultParams();
                                          spinSlotParams.Add("outcome_combination", SlotSpinningHandler.Instance._PrevSlotOutput);
                                          // Reported as the base reward times the multiplier, so
                                          // 500 at ×2 is "1000". The pet bonus is not included.
                                          spinSlotParams.Add("earning", "" + ProfileManager.Instance._UserProfile._UserScriptData._AttackReward * (ProfileManager.Instance.pBetMultiplier));
                                          spinSlotParams.Add("chef_star_name", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME);
                                          spinSlotParams.Add("chef_star_balance", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT.ToString());
                                          spinSlotParams.Add("type", "source");
                                          FireBaseAnalytics.Instance.SendEvent("spin_slot", spinSlotParams);

                                          string dp = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DP;
                                          int isFacebookFriend = 1;//Friend
                                          // The DP string decides the is_FBFriend flag. It is 0
                                          // when DP contains "Image" or "image" and 1 otherwise.
                                          if (dp.Contains("Image") || dp.Contains("image"))
                                          {
                                              isFacebookFriend = 0; //Not a friend
                                          }

                                          Dictionary<string, string> swapDishParams = FireBaseAnalytics.Instance.DefaultParams();
                                          swapDishParams.Add("oppenent_name", ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].NAME);
                                          swapDishParams.Add("is_FBFriend", string.Empty + isFacebookFriend);
                                          swapDishParams.Add("is_successful", string.Empty + ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].ATTACK_RESULT);
                                          swapDishParams.Add("successful_attempts", ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT.ToString());
                                          swapDishParams.Add("earnings", SlotSpinningHandler.Instance._PrevSlotOutput);
                                          swapDishParams.Add("type", "source");
                                          FireBaseAnalytics.Instance.SendEvent("swap_the_dish", swapDishParams);
                                      });
    }

    private bool IsShieldPetActive()
    {
        bool petShield = PlayerPrefsPlus.GetBool("ENEMY_SHIELDPET", false);
        if (petShield)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lowers the selected enemy's dish level by one only in the local profile; for example, level
    /// 4 becomes 3. It marks the dish damaged if it was not, then redraws it with the enemy's theme
    /// at the new level.
    /// </summary>
    private void DamageDone(int aIndex)
    {
        int currValue = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].LEVEL;
        currValue = currValue - 1;
        ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].LEVEL = currValue;
        if (ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].DAMAGE == 0)
        {
            ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].DAMAGE = 1;
        }
        RestaurantManager.Instance._DishDetails[aIndex].UpdateInfo(aIndex, RestaurantManager.Instance._DishDetails[aIndex]._CurrThemeData, currValue, false);

        if (ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].DAMAGE == 0)
        {
            if (ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex].DISH_DEITAILS[aIndex].LEVEL == 0)
            {
                RestaurantManager.Instance._DishDetails[aIndex]._DishSpriteRendere.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both rat damage objects are hidden for every result. Result 1 offers the Facebook connect
    /// popup. Result 2 plays the coin effect, and when it ends the effect callback restores sprite
    /// touch, closes the popup, hides the shield animation and returns the first UiResaurant found
    /// to the slot screen.
    /// </summary>
    void ResultAttackDonePopup(int aResult)
    {
		RestaurantManager.Instance._RatDamage1.SetActive(false);
		RestaurantManager.Instance._RatDamage2.SetActive(false);
        if (aResult == 1)
        {
            var popUp = PopupManager.Instance.ShowPopup("PfConnectFBPopup",
                I2Utility.Instance.GetTermValue(LocalizeKey.K_FB_CONNECT_BRAG_TITLE.ToString()),
                I2Utility.Instance.GetTermValue(LocalizeKey.K_FB_CONNECT_BRAG_INFO.ToString()),
                ResultConnectFBPopup, false);
            popUp.SetButtonText(I2Utility.Instance.GetTermValue(LocalizeKey.K_LOGIN_WITH_FACEBOOK.ToString()));

        }
        if (aResult == 2)
        {
            Fx_Coin fxCoin = (Fx_Coin)FxManager.Instance.GetFxInstance("FxCoin");
            fxCoin.ShowCoinFx(350, () =>
            {
                // Re-Enable the UI
                RestaurantManager.Instance.SetSpriteTouch(true);
                PopupManager.Instance.Hide(true);
                RestaurantManager.Instance._ShieldAnimation.SetActive(false);
                UiResaurant uiRestaurant = FindObjectOfType<UiResaurant>();
                uiRestaurant.SlotScreen();
            });
        }
    }

    /// <summary>
    /// Does the same cleanup as result 2 of the done popup, but without the coin effect or any
    /// popup. It also turns the GameKeys touch and swipe flags back on.
    /// </summary>
    public void FTUEAttackDone()
    {
		RestaurantManager.Instance._RatDamage1.SetActive(false);
		RestaurantManager.Instance._RatDamage2.SetActive(false);
        RestaurantManager.Instance.SetSpriteTouch(true);
        RestaurantManager.Instance._ShieldAnimation.SetActive(false);
        GameKeys.SpriteTouchable = true;
        GameKeys.SwipeFunctionality = true;

    }
    /// <summary>
    /// Result 1 starts the Facebook login and closes the popup without waiting for the login to
    /// finish. Result 0 only closes it.
    /// </summary>
    void ResultConnectFBPopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide(false);
        }
        else if (aResult == 1)
        {
            FBHandler.Instance.FBLogin();
            PopupManager.Instance.Hide(false);
        }
    }

    /// <summary>
    /// True only when every dish's level stored under "GameItemLevel" plus its index is at least
    /// the number of levels in that dish's detail list.
    /// </summary>
    private bool IsRestaurantFullyUpgraded()
    {
        int totalDisheCounts = RestaurantManager.Instance._DishDetails.Length;
        for (int i = 0; i < totalDisheCounts; i++)
        {
            int aCurrLevel = PlayerPrefsPlus.GetInt("GameItemLevel" + i, 0);

            if (aCurrLevel < _CurrThemeData._RestaurantDishDetail[i]._DishDetailList.Count)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Sums the profile's dish levels and counts the detail entries whose image URL is not null as
    /// the maximum. Below player level 10 it returns false. From level 10 on it returns true when
    /// the sum plus 2 reaches the maximum, and it shows the final popup as it does. For example,
    /// with a maximum of 30, a sum of 28 returns true and 27 returns false.
    /// </summary>
    bool IsLastRestaurant()
    {
        int aDishCount = _CurrThemeData._RestaurantDishDetail.Count;
        int aDishMaxLevel = 0;
        int aDishCurrentLevel = 0;
        for (int i = 0; i < aDishCount; i++)
        {
            aDishCurrentLevel += ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(i);
            for (int j = 0; j < _CurrThemeData._RestaurantDishDetail[i]._DishDetailList.Count; j++)
            {
                if (_CurrThemeData._RestaurantDishDetail[i]._DishDetailList[j]._ImageUrl != null)
                {
                    aDishMaxLevel++;
                }
            }
        }

        if (ProfileManager.Instance.pLevel < 10)
        {
            return false;
        }

        int aLastCurrentLevel = aDishCurrentLevel;
        aLastCurrentLevel += 2;
        Debug.Log(">> " + aLastCurrentLevel + " - " + aDishMaxLevel);
        // Being called both on the tap and after the build animation, this check can show the
        // final popup at either point.
        if ((aDishCurrentLevel + 2) >= aDishMaxLevel)
        {
            LastUpgrade();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Reuses the raid done popup to show the final-level message, with its first button and bet
    /// panel hidden. ResultLastUpgrade handles the result.
    /// </summary>
    void LastUpgrade()
    {
        Debug.Log("<color=green>LastUpgrade</color>");
        string lDesText = I2Utility.Instance.GetTermValue("DES_LAST_LEVEL_COMPLETE_MESSAGE");
        AttackRaidDonePopup popUp = (AttackRaidDonePopup)PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty, lDesText, ResultLastUpgrade);

        popUp._ButtonList[0].gameObject.SetActive(false);
        popUp.BetPanel.SetActive(false);
    }

    /// <summary>
    /// Results 1 and 2 close the popup, and any other result leaves it open.
    /// </summary>
    void ResultLastUpgrade(int aResult)
    {
        if (aResult == 1 || aResult == 2)
        {
            PopupManager.Instance.Hide(false);
        }
    }

    /// <summary>
    /// Turns touch back on, then shows the done popup as a level-up screen with a Next label set
    /// through SetButtonText and an animated title. Its body, bet panel and first button are
    /// hidden, and so is the restaurant canvas. Result 2 goes on to waitTillLoad.
    /// </summary>
    void OnLevelUpgraded()
    {
        Debug.Log("<color=green>OnLevelUpgraded</color>");

        Debug.Log("Level Up - " + ProfileManager.Instance.pLevel);

        GameKeys.SpriteTouchable = true;
        string lDesText = I2Utility.Instance.GetTermValue(LocalizeKey.K_RESTURANT_UNLOCKED.ToString());
        lDesText = lDesText.Replace("\\n", "\n");

        AttackRaidDonePopup popUp = (AttackRaidDonePopup)PopupManager.Instance.ShowPopup("PfAttackRaidDonePopup", string.Empty, string.Empty, ResultOnLevelUp, false);
        popUp.SetButtonText(null, I2Utility.Instance.GetTermValue(LocalizeKey.K_NEXT.ToString()));
        popUp._ButtonList[0].gameObject.SetActive(false);
        StartCoroutine(popUp.ShowTitleText());

        popUp.BetPanel.SetActive(false);
        popUp._TextBody.gameObject.SetActive(false);
        getUiGamePlay()._CameraController._RefUiRestaurant._UiCanvasObject.SetActive(false);
        FTUEManager.Instance.HandleOtherUIVisibility();
    }

    /// <summary>
    /// Finds the UiGameplay once and caches it. It searches again only if the cached object has
    /// been destroyed, because a destroyed Unity object compares equal to null.
    /// </summary>
    UiGameplay getUiGamePlay()
    {
        if (_uiGamePlay == null)
        {
            _uiGamePlay = FindObjectOfType(typeof(UiGameplay)) as UiGameplay;
        }

        return _uiGamePlay;
    }

    public void ResultOnLevelUp(int aResult)
    {
        if (aResult == 2)
        {
            StartCoroutine(waitTillLoad());
        }
    }

    /// <summary>
    /// Resets the profile's dishes and starts RestaurantManager's reset without waiting for it.
    /// Swipe is turned off, and after 1.5 seconds the leaderboard is flagged as a level-up start
    /// and the camera moves to it. The canvas line reads _uiGamePlay directly and relies on the
    /// getUiGamePlay call just above having filled it.
    /// </summary>
    IEnumerator waitTillLoad()
    {
        ProfileManager.Instance._UserProfile._UserScriptData.ResetDishesAfterUpgrade();
        StartCoroutine(RestaurantManager.Instance.ResetOnUpgrade());

        GameKeys.SwipeFunctionality = false;
        yield return new WaitForSeconds(1.5f);
        UiGameplay uiGamePlay = getUiGamePlay();
        uiGamePlay._CameraController._RefUiLeaderboardMain.bIsLevelUpgradedStarting = true;
        uiGamePlay._CameraController.MoveCamera(ProfileManager.ScreenType.LeaderboardMain);

        _uiGamePlay._CameraController._RefUiRestaurant._UiCanvasObject.SetActive(true);
        PopupManager.Instance.Hide(true);
    }
}
