/*
 * Drives the daily bonus wheel through a HostRun: each test registers canned server answers under
 * their request paths, runs a script of taps, waits and state dumps, and checks the printed output
 * for request results, coins added and the countdown text. SpinAnswer builds the spin answer from
 * Wheel and the current Unix time, so countdowns are asserted with a one-second window. The last
 * test calls the number formatter in-process.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class DailyBonusTests
    {
        /// <summary>
        /// Two reward sets of eight slices each; SpinAnswer's RESULT_INDEX picks a slice, so index
        /// 2 of the first set pays 2500 coins.
        /// </summary>
        const string Wheel = "{\"SpinRewardValue\":[500,1000,2500,750,5000,1500,2000,10000]},{\"SpinRewardValue\":[5000,10000,25000,7500,50000,15000,20000,100000]}";

        /// <summary>
        /// Read fresh on every use, so each answer and each deadline carries the second it was
        /// built in.
        /// </summary>
        static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        // A GET_DAILY_SPIN_REWARD answer: the winning slice and the time of the next free spin.
        static string SpinAnswer(int index, long nextFreeSpin)
        {
            // nextFreeSpin is an absolute Unix time and CURRENT_TIME is now; the countdown shown
            // is their difference, so Now + 7200 shows about 02:00:00.
            return "{\"scriptData\":{\"DAILY_SPIN_PAYOUT\":[{\"RESULT_INDEX\":" + index + ",\"REMAINANING_TIME\":" + nextFreeSpin
                + ",\"CURRENT_TIME\":" + Now + "}],\"SpinRewardValue\":[" + Wheel + "]}}";
        }

        [Fact]
        public void FreeSpinCollectsTheAnswersCoinsThenShowsTheCountdownAndThePaidWheel()
        {
            using (HostRun host = new HostRun())
            {
                // Slice 2 of the first set is 2500 coins; the next free spin is two hours away.
                host.Answer("gamesparks/LogEventRequest.GET_DAILY_SPIN_REWARD.json", SpinAnswer(2, Now + 7200));

                // wait 3 lets the wheel finish turning before the state dump and the collect tap.
                string output = host.Run("tap DailySpinButton", "tap DailySpinWheelButton", "wait 3", "state",
                    "tap CollectFreeSpinButton", "tap PurchaseSpinButton", "state");

                Assert.Contains("[Screen] DailyBonus", output);
                Assert.Contains("[GS] LogEventRequest.GET_DAILY_SPIN_REWARD -> ok", output);
                Assert.Contains("CollectFreeSpinRewardPanel/RewardCoins: 2,500", output);
                Assert.Contains("[IAP] purchase PAID_SPIN -> declined", output);
                // Only the last state dump counts, taken after collecting: the login's 5000 coins
                // plus 2500 gives 7500.
                string after = output.Substring(output.LastIndexOf("> state", StringComparison.Ordinal));
                Assert.Contains("coins 7500,", after);
                // A second may pass between building the answer and the dump, so 7200 s shows as
                // 02:00:00 or 01:59:xx.
                Assert.Matches("FreeSpinIn: Free Spin in (01:59:[0-9]{2}|02:00:00)", after);
                Assert.Contains("PurchaseSpinButton/Label: Spin For $0.99", after);
            }
        }

        // The free wheel shows only when a free spin is ready and no paid spin is pending.
        [Theory]
        [InlineData(3600, 0, false, true)]
        [InlineData(0, 1, true, false)]
        public void TheWheelIsPaidWhenTheFreeSpinWaitsOrAPaidSpinIsPending(int regenIn, int paidSpin, bool spinButton, bool purchasePanel)
        {
            using (HostRun host = new HostRun())
            {
                // 0 keeps the free spin ready; any other offset becomes an absolute time that far
                // ahead, e.g. 3600 gives Now + 3600.
                long regen = regenIn == 0 ? 0 : Now + regenIn;
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data =>
                {
                    data["FREE_DAILY_SPIN_REMAINING_TIME"] = regen;
                    data["IAP_PAID_SPIN"] = paidSpin;
                }));

                // The spin request name appears in the output only if tapping the wheel sent it,
                // which is what spinButton checks.
                string output = host.Run("tap DailySpinButton", "state", "tap DailySpinWheelButton");

                Assert.Contains("Wheel/Slice7: 100k", output);
                // First row: the free spin waits an hour and no paid spin is pending, so the
                // purchase label shows and no spin is sent; second row: free spin ready and one
                // paid spin pending, so the spin is sent and the label is absent.
                Assert.Equal(purchasePanel, output.Contains("PurchaseSpinButton/Label: Spin For $0.99"));
                Assert.Equal(spinButton, output.Contains("GET_DAILY_SPIN_REWARD"));
            }
        }

        [Fact]
        public void AnErrorAnswerGivesNoCoinsAndTheWheelCanSpinAgain()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/LogEventRequest.GET_DAILY_SPIN_REWARD.json", "{\"error\":{\"code\":\"SERVER_ERROR\"}}");

                string output = host.Run("tap DailySpinButton", "tap DailySpinWheelButton", "wait 3", "state", "tap DailySpinWheelButton");

                // Each of the two wheel taps sends the request and gets the error answer, giving
                // two matches; the second proves the wheel can be tapped again.
                Assert.Equal(2, Regex.Matches(output, "GET_DAILY_SPIN_REWARD -> error").Count);
                Assert.DoesNotContain("RewardCoins", output);
                // The wallet stays at the login's 5000 coins.
                Assert.Contains("coins 5000,", output);
            }
        }

        // A refill push makes the free spin ready again, so the next spin's answer sets the next wait.
        [Fact]
        public void AfterARefillPushTheNextFreeSpinSetsTheNextCountdown()
        {
            using (HostRun host = new HostRun())
            {
                // An array answer is served one element per request, in order: the first spin wins
                // slice 0 (500 coins, next in 2 h), the second slice 1 (1000 coins, next in 3 h).
                host.Answer("gamesparks/LogEventRequest.GET_DAILY_SPIN_REWARD.json", "[" + SpinAnswer(0, Now + 7200) + "," + SpinAnswer(1, Now + 10800) + "]");
                // The push sets the free spin's remaining time to 0, which lets the second wheel
                // tap spin for free.
                host.Answer("regen.json", "{\"@class\":\".ScriptMessage\",\"extCode\":\"MSG_DAILY_REGEN\",\"data\":{\"FREE_DAILY_SPIN_REMAINING_TIME\":0}}");

                string output = host.Run("tap DailySpinButton", "tap DailySpinWheelButton", "wait 3", "tap CollectFreeSpinButton",
                    "push " + System.IO.Path.Combine(host.Answers, "regen.json"), "tap DailySpinWheelButton", "wait 3", "tap CollectFreeSpinButton", "state");

                string after = output.Substring(output.LastIndexOf("> state", StringComparison.Ordinal));
                // 5000 + 500 + 1000 = 6500.
                Assert.Contains("coins 6500,", after);
                // The second answer's 10800 s sets the countdown: 03:00:00 or a second under.
                Assert.Matches("FreeSpinIn: Free Spin in (02:59:[0-9]{2}|03:00:00)", after);
            }
        }

        // In-process: the wheel's short number text takes a negative value by its size.
        [Fact]
        public void ANegativeValueShortensAsItsSizeDoes()
        {
            // -1500 gives "-1.5k" and -2,000,000 gives "-2M": the sign is kept and the size picks
            // the suffix.
            Assert.Equal("-1.5k", GameUtility.FormatLongNumber(-1500));
            Assert.Equal("-2M", GameUtility.FormatLongNumber(-2000000));
        }
    }
}
