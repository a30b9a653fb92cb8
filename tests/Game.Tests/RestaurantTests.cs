/*
 * Runs the restaurant build flow against canned upgrade answers. It covers dish costs and repairs,
 * the affordability badge, paying with coins that arrive mid-flow, and finishing a restaurant
 * through the league, level-complete and map screens to the next one. Login seeds the dish levels,
 * Upgrade builds a one-row UPGRADE_RETURN answer, and Complete adds the rewards of a finished
 * restaurant. Coin totals are read from "state" prints, so each expected figure is the login coins
 * minus the costs tapped.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class RestaurantTests
    {
        // The login with these dish levels (Dish0, Dish1 ...), the damaged one at damaged.
        static string Login(long coins, int level, int[] dishes, int damaged = -1)
        {
            return Answers.Login(coins: coins, level: level, edit: data =>
            {
                // Rows are named Dish0 onward by index; with the default damaged of -1 no index
                // matches, so no dish is marked damaged.
                JArray rows = new JArray();
                for (int i = 0; i < dishes.Length; i++)
                {
                    rows.Add(new JObject { ["ID"] = "Dish" + i, ["LEVEL"] = dishes[i], ["DAMAGE"] = i == damaged ? 1 : 0 });
                }
                data["DISH_LEVELS"] = rows;
            });
        }

        static JObject Upgrade(string dish, int level, int stars)
        {
            return new JObject
            {
                ["scriptData"] = new JObject
                {
                    ["UPGRADE_RETURN"] = new JArray(new JObject { ["STARS"] = stars, ["DISH_ID"] = dish, ["DISH_LVL"] = level, ["DAMAGE"] = 0, ["SUCCESS_STATUS"] = 1 }),
                },
            };
        }

        // The last dish's answer: the restaurant is complete, with league and level rewards.
        static JObject Complete(string dish, int spins)
        {
            JObject answer = Upgrade(dish, 5, 25);
            JObject data = (JObject)answer["scriptData"];
            // FREE_SPINS is 27 plus the level-reward spins, so Complete(dish, 10) leaves 37 spins,
            // matching "spins 37" and "37/50".
            data["REWARD_RETURN"] = new JArray(new JObject { ["PLAYER_LEAGUE"] = "2", ["COINS"] = 13000, ["FREE_SPINS"] = 27 + spins });
            data["LEAGUE_REWARDS"] = new JObject { ["Rank"] = 2, ["Chest"] = "", ["Coins"] = 5000 };
            // With Spins 0 the game stays on the restaurant screen instead of moving to the slot
            // machine, as a later test checks.
            data["LEVEL_REWARDS"] = new JObject { ["Spins"] = spins };
            data["LEAGUE_REWARDS_DATA"] = new JArray(new JObject { ["Coins"] = 60000 });
            return answer;
        }

        [Fact]
        public void UpgradingADishTakesItsCostAndShowsTheNextLevel()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(2500, 1, new[] { 1, 1, 1, 1, 1 }));
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", Upgrade("Dish0", 2, 1).ToString());

                // Dish0 is tapped again after the build to reopen its tiles, which now show the
                // level-2 cost of 2,000.
                string output = host.Run("tap RestaurantButton", "tap Dish0", "tap Tile0/Buy", "wait 3", "tap Dish0", "state");

                Assert.Contains("[GS] LogEventRequest.UPGRADE_DISH -> ok", output);
                Assert.Contains("coins 1500, spins 50, shields 0, stars 1", output);
                Assert.Contains("_BadgeText: 1", output);
                Assert.Contains("Tile0/Cost: 2,000", output);
            }
        }

        // Coins that arrive while the store is open (a wallet push) pay for the build tapped before.
        [Fact]
        public void CoinsGotInTheStoreBuildTheDishTappedBefore()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(100, 1, new[] { 1, 1, 1, 1, 1 }));
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", Upgrade("Dish0", 2, 1).ToString());
                File.WriteAllText(Path.Combine(host.Folder, "wallet.json"), "{\"@class\":\".ScriptMessage\",\"extCode\":\"MSG_WALLET\",\"messageId\":\"m1\",\"data\":{\"COINS\":5000}}");

                // With 100 coins the buy tap opens the store. The pushed 5,000 arrive while it is
                // open, and closing it lets the pending build go through, leaving 5,000 minus
                // 1,000.
                string output = host.Run("tap RestaurantButton", "tap Dish0", "tap Tile0/Buy", "push wallet.json", "tap Close", "wait 3", "state");

                Assert.Contains("[Popup] PfStorePopup", output);
                Assert.Contains("[GS] LogEventRequest.UPGRADE_DISH -> ok", output);
                Assert.Contains("coins 4000, spins 50, shields 0, stars 1", output);
            }
        }

        [Fact]
        public void CompletingARestaurantGoesThroughTheLeagueAndTheMapToTheNextOne()
        {
            using (HostRun host = new HostRun())
            {
                // Every dish but Dish4 is at 5, so one more level on Dish4 completes the
                // restaurant.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(20000, 1, new[] { 5, 5, 5, 5, 4 }));
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", Complete("Dish4", 10).ToString());

                // Each Button2 tap moves on one screen of the completion sequence, and the state
                // prints between them capture each screen; the final spin tap checks that the slot
                // machine takes a spin after the move.
                string output = host.Run("tap RestaurantButton", "tap Dish4", "tap Tile4/Buy", "wait 3", "state",
                    "tap Button2", "wait 3", "state", "tap Button2", "wait 3", "state", "tap Button2", "state", "wait 10", "state", "tap SpinButton");

                Assert.Contains("_TextTitle: New Restaurant", output);
                Assert.Contains("LevelComplete/Title: CONGRATULATIONS!", output);
                Assert.Contains("_TextBody: YOU HAVE WON", output);
                Assert.Contains("NewLeague/Name: Fast Food", output);
                Assert.Matches("Season 2 : Fast Food\\s+[^\\n]*Lock/Label: locked", output);
                Assert.Contains("level Unlocked:1", output);
                Assert.Contains("coins 13000, spins 37", output);
                Assert.Contains("_FreeSpinCountText: 37/50", output);
                Assert.Contains("level 2, rank 25, screen SlotMachine, restaurant Fastfood", output);
                Assert.Contains("[GS] LogEventRequest.SPINPAYOUT", output);
            }
        }

        [Fact]
        public void WithoutLevelSpinsTheNextRestaurantStaysAndTheLeaderboardShowsAgain()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(20000, 1, new[] { 5, 5, 5, 5, 4 }));
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", Complete("Dish4", 0).ToString());

                string output = host.Run("tap RestaurantButton", "tap Dish4", "tap Tile4/Buy", "wait 3", "tap Button2", "wait 3",
                    "tap Button2", "wait 3", "tap Button2", "wait 10", "state", "swipe right", "swipe right");

                Assert.Contains("level 2, rank 25, screen UserRestaurant, restaurant Fastfood", output);
                // Only output after the first swipe is searched, so the leaderboard request must
                // come from swiping back, not from the earlier screens.
                Assert.Contains("[GS] LeaderboardDataRequest", output.Substring(output.IndexOf("> swipe right")));
            }
        }

        [Fact]
        public void TheMapShowsTheLevelsUpToThePlayersOneUnlockedAndCloses()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(level: 3));

                string output = host.Run("swipe left", "swipe left", "tap K_MAP", "state", "tap MapClose", "state");

                // At level 3, seasons 1 to 3 carry no lock label and season 4 is the first locked
                // entry.
                Assert.Matches("Season 3 : Gelato\\s+\\S+Name: Season 4 : Chinese\\s+\\S+Lock/Label: locked", output);
                Assert.DoesNotMatch("Season [1-3] : [^\\n]+\\s+\\S+Lock/Label", output);
                Assert.DoesNotContain("UiMapScreen", output.Substring(output.IndexOf("> tap MapClose")));
            }
        }

        [Fact]
        public void DamagedDishesCostTheirRepairPriceAndTheBadgeCountsWhatIsAffordable()
        {
            using (HostRun host = new HostRun())
            {
                // With 2,200 coins, levels 1, 3, 5, 0, 2 and Dish1 damaged, the tiles cost 1,000,
                // 2,100, completed, 1,000 and 4,800; the three at or under 2,200 give the badge of
                // 3.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(2200, 1, new[] { 1, 3, 5, 0, 2 }, damaged: 1));

                // Tile4 at 4,800 opens the store; the Tile1 repair at 2,100 goes through and
                // leaves 2,200 minus 2,100, the 100 coins asserted.
                string output = host.Run("tap RestaurantButton", "tap Dish0", "state", "tap Tile4/Buy", "tap Close", "tap Close", "tap Dish0", "tap Tile1/Buy", "state");

                Assert.Contains("_BadgeText: 3", output);
                Assert.Contains("Tile0/Cost: 1,000", output);
                Assert.Contains("Tile1/Cost: 2,100", output);
                Assert.Contains("Tile1/Buy/Label: REMAKE", output);
                Assert.Contains("Tile2/Cost: Completed!", output);
                Assert.Contains("Tile3/Cost: 1,000", output);
                Assert.Contains("Tile3/Buy/Label: COOK", output);
                Assert.Contains("Tile4/Cost: 4,800", output);
                Assert.Contains("[Popup] PfStorePopup", output);
                Assert.Contains("[Popup] GenericPopup | Not Enough Coins", output);
                Assert.Contains("coins 100,", output);
            }
        }

        [Fact]
        public void AtTheLastRestaurantTheLastTwoUpgradesAreNotSent()
        {
            using (HostRun host = new HostRun())
            {
                // Level 10 with two dishes short of 5: the game stops before sending the first of
                // the last two upgrades and keeps the coins.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(30000, 10, new[] { 5, 5, 5, 4, 4 }));

                string output = host.Run("tap RestaurantButton", "tap Dish3", "tap Tile3/Buy", "tap Button2", "swipe right", "state");

                Assert.Contains("You have built the last restaurant!", output);
                Assert.Contains("coins 30000,", output);
                Assert.DoesNotContain("UPGRADE_DISH", output);
                Assert.Contains("[Screen] SlotMachine", output.Substring(output.IndexOf("> swipe right")));
            }
            using (HostRun host = new HostRun())
            {
                // With three dishes short, the same tap is an ordinary upgrade and is sent.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(30000, 10, new[] { 5, 5, 4, 4, 4 }));

                string output = host.Run("tap RestaurantButton", "tap Dish3", "tap Tile3/Buy");

                Assert.Contains("[GS] LogEventRequest.UPGRADE_DISH", output);
                Assert.DoesNotContain("You have built the last restaurant!", output);
            }
        }

        [Fact]
        public void AFailedUpgradeAnswerIsSentAgainAndStillCompletesTheRestaurant()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(30000, 1, new[] { 5, 5, 5, 4, 5 }));
                // The first answer is a timeout error and the second the completing one, so
                // Button1 on the error popup sends again and the restaurant still completes.
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", new JArray(JObject.Parse("{\"error\":{\"code\":\"TIMEOUT\"}}"), Complete("Dish3", 0)).ToString());

                string output = host.Run("tap RestaurantButton", "tap Dish3", "tap Tile3/Buy", "tap Button1", "wait 3", "state");

                Assert.Contains("[GS] LogEventRequest.UPGRADE_DISH -> error", output);
                Assert.Contains("Resuming interrupted DISH_UPGRADE", output);
                Assert.Contains("_TextTitle: New Restaurant", output);
            }
        }
    }
}
