using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    // J9 attack (slot AAA) and J10 raid (slot RRR).
    public class AttackRaidTests
    {
        // The first spin plays the login's CCC and its answer gives the next output; the second
        // spin plays it and moves to the attack or raid screen.
        static readonly string[] Spins = { "tap SpinButton", "wait 6", "tap SpinButton", "wait 8" };

        // A SPINPAYOUT answer: the wallet and the next output, with a bot to attack (its dish 0 at
        // level 3, reward 300) when the attack result is given.
        static JObject Payout(long coins, string next, int? attackResult = null)
        {
            JObject data = new JObject { ["SPIN_PAYOUT"] = new JArray(new JObject { ["COINS"] = coins, ["SLOT_OUTPUT"] = next }) };
            if (attackResult.HasValue)
            {
                JArray dishes = new JArray(Enumerable.Range(0, 5).Select(i => new JObject { ["ID"] = "Dish" + i, ["LEVEL"] = i == 0 ? 3 : 1, ["DAMAGE"] = 0 }));
                data["ATTACK_DETAILS"] = new JArray(new JObject { ["ID"] = "B7", ["LEVEL"] = 2, ["ATTACK_RESULT"] = attackResult.Value, ["ATTACK_REWARD"] = 300,
                    ["NAME"] = "Chef Bot", ["DP"] = "ProfileImage2", ["DISH_DEITAILS"] = dishes });
            }
            return new JObject { ["scriptData"] = data };
        }

        static HostRun Game(Action<JObject> login, params JObject[] payouts)
        {
            HostRun host = new HostRun();
            host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: login))
                .Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", new JArray(payouts).ToString())
                .Answer("gamesparks/LogEventRequest.INCREMENT_SPIN_COUNT.json", "{\"scriptData\":{}}");
            return host;
        }

        // The login with that pet selected and active, and the raid target's coins.
        static Action<JObject> Login(string pet = null, int raidSuccessCount = 3)
        {
            return data =>
            {
                foreach (JObject details in data["PET_DATA"].Where(p => (string)p["TYPE"] == pet))
                {
                    details["LOCK"] = 0;
                    details["SELECTED"] = 1;
                    details["ACTIVE"] = 1;
                    details["DEACTIVE_TIME"] = (int)data["CURRENT_TIME"] + 3600;
                    details["REWARD"] = 20;
                }
                data["BOT_RAID_DETAILS"][0]["RAID_SUCCESS_COUNT"] = raidSuccessCount;
            };
        }

        static string[] Commands(params string[] commands)
        {
            return Spins.Concat(commands).ToArray();
        }

        [Fact]
        public void AttackSpoilsTheTappedDishAndCollectsTheSpinPayout()
        {
            using (HostRun host = Game(Login(), Payout(5000, "AAA", 1), Payout(5300, "CC")))
            {
                string output = host.Run(Commands("tap Dish0", "wait 10", "state", "tap Button2", "wait 3", "state"));

                Assert.Contains("[Screen] EnemyAttack", output);
                Assert.Contains("[Popup] PfAttackSelectionPopup", output);
                Assert.Contains("[MasterAudio] PlaySound Toamato Splat", output);
                Assert.Contains("PfAttackRaidDonePopup/_TextTitle: ATTACK SUCCESSFUL!", output);
                Assert.Contains("PfAttackRaidDonePopup/_TextBody: You spoiled a dish of Chef Bot!", output);
                Assert.Contains("PfAttackRaidDonePopup/_AmountText: 300", output);
                Assert.Contains("[Screen] SlotMachine", output.Substring(output.LastIndexOf("> tap Button2")));
                Assert.Contains("coins 5300", output.Substring(output.LastIndexOf("> state")));
            }
        }

        // The reward is ATTACK_REWARD, plus the attack pet's REWARD percent, times the bet.
        [Fact]
        public void AttackRewardAddsThePetBonusAndMultipliesByTheBet()
        {
            using (HostRun host = Game(Login("ATTACK"), Payout(5000, "AAA", 1), Payout(5600, "CC")))
            {
                string output = host.Run(new[] { "tap BetButton" }.Concat(Commands("tap Dish0", "wait 14", "state")).ToArray());

                Assert.Contains("PfAttackRaidDonePopup/_AmountText: 720", output);
                Assert.Contains("coins 5600", output);
            }
        }

        // A shield traps the rat each time; the second attack waits for its trap too.
        [Fact]
        public void ShieldTrapsTheRatAndTheAttackStillPays()
        {
            using (HostRun host = Game(Login(), Payout(5000, "AAA", 0), Payout(5300, "AAA", 0), Payout(5600, "CC")))
            {
                string output = host.Run(Commands("tap Dish0", "wait 6", "state", "tap Button2", "wait 3", "tap SpinButton", "wait 8", "tap Dish0", "wait 6", "state"));

                string second = output.Substring(output.LastIndexOf("> tap Dish0"));
                Assert.Equal(2, Regex.Matches(output, "_TextTitle: ATTACK FAILED!").Count);
                Assert.Contains("_TextBody: Chef Bot's alarm caught your rat!", output);
                Assert.DoesNotContain("Spoiling Failed", second.Substring(0, second.IndexOf("> wait 6")));
                Assert.Contains("_AmountText: 300", second);
                Assert.Contains("coins 5600", second);
            }
        }

        // A league rival chosen in the target popup (button 3) is loaded with its theme; a player's
        // dish is attacked once the server says its dishes did not change.
        [Fact]
        public void AttackOnALeagueRivalLoadsItsRestaurant()
        {
            JObject rival = Payout(0, "AAA", 1);
            rival["scriptData"]["ATTACK_DETAILS"][0]["ID"] = "5f3a9c2e7b1d4e0012c4a799";
            rival["scriptData"]["ATTACK_DETAILS"][0]["NAME"] = "Rival Rita";
            rival["scriptData"]["ATTACK_DETAILS"][0]["LEVEL"] = 3;
            using (HostRun host = Game(Login(), Payout(5000, "AAA", 1), Payout(5300, "CC")))
            {
                host.Answer("gamesparks/LogEventRequest.GET_LEAGUE_PLAYER_FOR_ATTACK.json", "{\"scriptData\":{\"LEAGUE_ATTACK_PLAYERS\":[{\"ID\":\"5f3a9c2e7b1d4e0012c4a799\",\"NAME\":\"Rival Rita\",\"DP\":\"ProfileImage3\",\"RANK\":4}]}}")
                    .Answer("gamesparks/LogEventRequest.GET_FRIEND_FOR_ATTACK.json", new JArray(rival, new JObject { ["scriptData"] = new JObject() }).ToString());

                string output = host.Run(Commands("tap Button3", "state", "tap EnemyItem0/_Button", "state", "tap Dish0", "wait 10", "state"));

                Assert.Contains("EnemyItem0/_Message: Rank 4", output);
                Assert.Contains("PfAttackSelectionPopup/_TextEnemyName: Rival Rita", output);
                Assert.DoesNotContain("NullReferenceException", output);
                Assert.Contains("_TextBody: You spoiled a dish of Rival Rita!", output);
                Assert.Contains("coins 5300", output);
            }
        }

        // The three chances' coins, from the top bar's running total after each card.
        static List<int> Chances(string output)
        {
            List<int> totals = Regex.Matches(output, @"_RaidedAmount: ([\d,]+)").Select(m => int.Parse(m.Groups[1].Value.Replace(",", ""))).ToList();
            return totals.Select((total, i) => total - (i == 0 ? 0 : totals[i - 1])).OrderBy(c => c).ToList();
        }

        static readonly string[] RaidCards = { "tap Counter/RaidPoint", "wait 4", "state", "tap Counter2/RaidPoint", "wait 4", "state", "tap Jar/RaidPoint", "wait 6", "state" };

        [Fact]
        public void RaidTakesThreeCardsOfTheBotsCoinsAndCollectsTheSpinPayout()
        {
            using (HostRun host = Game(Login(), Payout(5000, "RRR"), Payout(11000, "CC")))
            {
                string output = host.Run(Commands(RaidCards.Concat(new[] { "tap Button2", "wait 3", "state" }).ToArray()));

                Assert.Contains("[Screen] EnemyRaid", output);
                Assert.Contains("_RaiderName: Chef Rosa's Cooking Station", output);
                Assert.Equal(new List<int> { 900, 900, 4200 }, Chances(output));
                Assert.Contains("PfAttackRaidDonePopup/_TextTitle: RAID COMPLETE!", output);
                Assert.Contains("PfAttackRaidDonePopup/_AmountText: 6,000", output);
                Assert.Contains("[Screen] SlotMachine", output.Substring(output.LastIndexOf("> tap Button2")));
                Assert.Contains("coins 11000", output.Substring(output.LastIndexOf("> state")));
                Assert.Contains("[Firebase] event advantage_round_result", output);
            }
        }

        // RAIDABLE_COIN_COUNT 6000: two successes give 15 % and the rest, other counts nothing.
        [Theory]
        [InlineData(2, new[] { 0, 900, 5100 }, 1)]
        [InlineData(1, new[] { 0, 0, 0 }, 3)]
        public void RaidSplitsTheCoinsByTheSuccessCount(int successCount, int[] chances, int noCoins)
        {
            using (HostRun host = Game(Login(raidSuccessCount: successCount), Payout(5000, "RRR"), Payout(5000, "CC")))
            {
                string output = host.Run(Commands(RaidCards));

                Assert.Equal(chances.ToList(), Chances(output));
                Assert.Equal(noCoins, Regex.Matches(output, "PlaySound No coins found").Count);
            }
        }

        // With the raid pet selected and active, it takes a fourth card: REWARD percent of the coins.
        [Fact]
        public void RaidPetTakesAFourthCard()
        {
            using (HostRun host = Game(Login("RAID"), Payout(5000, "RRR"), Payout(12200, "CC")))
            {
                string output = host.Run(Commands(RaidCards.Concat(new[] { "wait 8", "state" }).ToArray()));

                Assert.Contains("ShowRaidPetPopUp", output);
                Assert.Contains("PfAttackRaidDonePopup/_AmountText: 7,200", output);
                Assert.Contains("coins 12200", output);
            }
        }
    }
}
