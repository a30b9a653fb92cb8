using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    // J6 rewarded videos and J25 in-app purchases.
    public class AdsTests
    {
        // The remote config with its ADS_DATA items (the stand-in device: 4096 MB, Android 10).
        static string AdsConfig(string names, string priorities, string rams, string oses)
        {
            JObject config = Answers.Shipped("firebase/remoteconfig.json");
            config["ADS_DATA"] = JObject.Parse("{\"Items\":[{\"_NetworkName\":" + names + ",\"_PriorityAndroid\":" + priorities
                + ",\"_AndroidRam\":" + rams + ",\"_AndroidOS\":" + oses + "}]}");
            return config.ToString();
        }

        [Fact]
        public void RewardedVideosGiveASpinAndThePlacementsCoins()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(coins: 5000, spins: 5))
                    .Answer("gamesparks/LogEventRequest.TEST_CURRENCY.json", "{\"scriptData\":{}}")
                    .Answer("ironsource/placements.json", "{\"coin1\":{\"rewardName\":\"coins\",\"rewardAmount\":250}}");

                string output = host.Run("tap AddSpinButton", "tap Button1", "tap WatchVideoButton", "tap Button1", "state");

                Assert.Contains("[IronSource] show Spins", output);
                Assert.Contains("[Popup] GenericPopup | Success | You earned 1 free spin!", output);
                Assert.Contains("[IronSource] show coin1", output);
                Assert.Contains("[Popup] GenericPopup | SUCCESS | You have recieved 250 coins.", output);
                Assert.Contains("coins 5250, spins 6", output);
            }
        }

        // Content can add restaurants past the tenth; their levels take the tenth coin placement.
        [Fact]
        public void ALevelPastTheTenthTakesTheTenthCoinPlacement()
        {
            using (HostRun host = new HostRun())
            {
                ContentTests.Content(host, 2, ("ThemeOrderData.json", 2, "{\"Items\":[" + string.Join(",", Enumerable.Repeat("{\"_ThemeName\":\"Bbq\"}", 11)) + "]}"));
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(coins: 5000, level: 11, edit: data => data["LAST_LEVEL"] = 11))
                    .Answer("gamesparks/LogEventRequest.TEST_CURRENCY.json", "{\"scriptData\":{}}");

                string output = host.Run("tap WatchVideoButton", "tap Button1", "state");

                Assert.Contains("[IronSource] show coin10", output);
                Assert.Contains("coins 6000,", output);
            }
        }

        // A network is set up when its remote RAM is below the device's, the device's OS is above the
        // remote one and its priority is not -1; its own row counts, whatever the priority order
        // (an equal RAM in its row, behind a row that would pass).
        // Without it a video tap says that no ad is there.
        [Theory]
        [InlineData("[\"SUPERSONIC\"]", "[1]", "[4095]", "[\"9.9\"]", true)]
        [InlineData("[\"SUPERSONIC\"]", "[-1]", "[0]", "[\"4.4\"]", false)]
        [InlineData("[\"SUPERSONIC\"]", "[1]", "[0]", "[\"10\"]", false)]
        [InlineData("[\"SUPERSONIC\",\"FACEBOOK\"]", "[2,1]", "[4096,0]", "[\"4.4\",\"4.4\"]", false)]
        public void AdNetworkIsSetUpByItsPriorityRamAndOsRules(string names, string priorities, string rams, string oses, bool setUp)
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("firebase/remoteconfig.json", AdsConfig(names, priorities, rams, oses));

                string output = host.Run("tap WatchVideoButton");

                Assert.Contains(setUp ? "Supersonic :: Meets Config of RAM & OS and Priority" : "supersonic :: does not Meet Config of RAM & OS and Priority", output);
                Assert.Contains(setUp ? "[IronSource] show coin1" : "[Popup] GenericPopup | ERROR | No Ads catched. Try again later.", output);
            }
        }

        // The store sells the login answer's products; billing refuses an unpaid one.
        [Fact]
        public void UnpaidPurchaseFromTheStoreIsRefused()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data => data["IAPProducts"] = JArray.Parse("[{\"ProductId\":\"PET_FOOD\",\"GoodsCost\":\"$1.99\"}]")));

                string output = host.Run("tap StoreButton", "tap Tab3", "tap PET_FOOD", "tap PET_XP");

                Assert.Contains("[IAP] purchase PET_FOOD -> declined", output);
                Assert.Contains("IAP : purchase of PET_FOOD failed : PaymentDeclined", output);
                Assert.Contains("IAP : PET_XP cannot be bought", output);
                Assert.DoesNotContain("PurchaseSuccessfulPopup", output);
            }
        }

        // In-process: the store stand-in approves one purchase, and IAPManager hands its receipt on.
        [Theory]
        [InlineData("GooglePlay", "c2ln", "{\"orderId\":\"GPA.1\"}")]
        [InlineData("AppleAppStore", "TUlJ", null)]
        public void ApprovedPurchaseHandsOnItsParsedReceipt(string store, string signature, string data)
        {
            // A Google Play payload holds the purchase's json and its signature; an App Store one is the receipt.
            string payload = data == null ? signature : new JObject { ["json"] = data, ["signature"] = signature }.ToString(Formatting.None);
            string receipt = new JObject { ["Store"] = store, ["TransactionID"] = "T1", ["Payload"] = payload }.ToString();
            try
            {
                IAPManager iap = new GameObject("IAPManager").AddComponent<IAPManager>();
                iap.AddIAPProducts(new List<IAPProduct> { new IAPProduct { ProductId = IAPManager.PRODUCT_PET_FOOD, GoodsCost = "$1.99" } });
                StubRuntime.Step();
                IAPManager.PurchaseResult result = null;
                UnityPurchasing.StubApproveNextPurchase(receipt);

                iap.Purchase(IAPManager.PRODUCT_PET_FOOD, r => result = r);
                StubRuntime.Step();

                Assert.True(result.IsSuccess);
                Assert.Equal(IAPManager.PRODUCT_PET_FOOD, result._Product.ProductId);
                Assert.Equal(store, result._PurchaseData.IAPStore);
                Assert.Equal(signature, result._PurchaseData.IAPSignature);
                Assert.Equal(data, result._PurchaseData.IAPData);
            }
            finally
            {
                StubRuntime.Reset();
            }
        }
    }
}
