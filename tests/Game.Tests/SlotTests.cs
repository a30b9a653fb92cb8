/*
 * Checks slot spins in scripted runs: payouts, holding the spin button, the bet multiplier, the
 * spin refill timer, trimming of the slot output sent back, and which spin counter a spin uses.
 * Payout builds one SPINPAYOUT answer, and Payouts joins several into an array used one per spin
 * in order. State cuts the n-th "state" print out of the output, so each assertion is tied to one
 * moment of the run.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class SlotTests
    {
        const long Now = 1797264000;

        // A SPINPAYOUT answer: the wallet and script data after the spin, and the drops.
        static string Payout(string fields, string drops = "")
        {
            // fields go inside the single SPIN_PAYOUT row, while drops is pasted after the array
            // inside scriptData and so must start with a comma, as ",\"FOOD_DROP\":5" does.
            return "{\"scriptData\":{\"SPIN_PAYOUT\":[{" + fields + "}]" + drops + "}}";
        }

        static string Payouts(params string[] answers)
        {
            return "[" + string.Join(",", answers) + "]";
        }

        [Fact]
        public void SpinsPayCoinsSpinsAndShieldsThenShowTheFoodDrop()
        {
            using (HostRun host = new HostRun())
            {
                // EEE raises coins from 5,000 to 7,000 (shown as 2,000). SSS gives 10 spins, so 49
                // less one spin plus 10 is 58. CCC adds one shield and carries the food drop.
                host.Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", Payouts(
                    Payout("\"COINS\":7000,\"FREE_SPINS\":49,\"SLOT_OUTPUT\":\"EEE\""),
                    Payout("\"FREE_SPINS\":58,\"SLOT_OUTPUT\":\"SSS\""),
                    Payout("\"FREE_SPINS\":57,\"SHIELDS\":1,\"SLOT_OUTPUT\":\"CCC\"", ",\"FOOD_DROP\":5")));

                string output = host.Run("tap SpinButton", "wait 2", "state", "tap SpinButton", "wait 2", "state", "tap SpinButton", "wait 3", "state");

                Assert.Contains("_RewardCoinText: 2,000", output);
                Assert.Contains("_RewardCoinText: + 10 SPINS", output);
                Assert.Contains("_RewardCoinText: 1 ALARM", output);
                Assert.Contains("coins 7000, spins 57, shields 1", output);
                Assert.Contains("[Popup] PfRewardDropPopup | Pet Food | 5", output);
            }
        }

        [Fact]
        public void HoldingSpinsOnUntilTheSpinsRunOut()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(spins: 2));
                host.Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", Payouts(
                    Payout("\"COINS\":5200,\"FREE_SPINS\":1,\"SLOT_OUTPUT\":\"CCC\""),
                    Payout("\"COINS\":5400,\"FREE_SPINS\":0,\"SLOT_OUTPUT\":\"CCC\"")));
                host.Answer("facebook/login.json", "{\"user_id\":\"1001\",\"token\":\"tok-1001\"}");
                host.Answer("gamesparks/FacebookConnectRequest.json", Answers.Login(spins: 30));

                // The hold spins until the 2 login spins are used, so only two requests go out.
                // Button1 on the out-of-spins popup runs the connect login, whose answer carries
                // 30 spins.
                string output = host.Run("hold SpinButton 1.5", "wait 6", "state", "sent", "tap Button1", "state");

                Assert.Equal(2, output.Split("[Sent] LogEventRequest.SPINPAYOUT").Length - 1);
                Assert.Contains("coins 5400, spins 0", output);
                Assert.Contains("[Popup] PfConnectFBPopup | GET MORE SPINS!", output);
                Assert.Contains("_FreeSpinCountText: 30/50", State(output, 2));
            }
        }

        [Fact]
        public void TheBetMultipliesTheSpinAndWrapsAtItsMaximum()
        {
            using (HostRun host = new HostRun())
            {
                // The login gives one free and one extra spin. With the bet at X2 a spin sends
                // multiplier 2, and the answer leaves both counters at 0.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(spins: 1, edit: data => data["EXTRA_SPINS"] = 1));
                host.Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", Payout("\"COINS\":9000,\"FREE_SPINS\":0,\"EXTRA_SPINS\":0,\"SLOT_OUTPUT\":\"CCC\""));

                // The three bet taps step to X2, X3 and then back to X1, so 3 is the highest bet
                // here.
                string output = host.Run("tap BetButton", "tap SpinButton", "wait 1", "sent", "state", "tap BetButton", "state", "tap BetButton", "state");

                Assert.Contains("\"SPINOUTPUT\":\"CCC\",\"SPINMULTIPLIER\":2,", output);
                Assert.Contains("_FreeSpinCountText: 0/50", output);
                Assert.Contains("_SpinBetMultiplierText: Bet X2", output);
                Assert.Contains("_SpinBetMultiplierText: Bet X3", output);
                Assert.Contains("_SpinBetMultiplierText: Bet X1", State(output, 3));
            }
        }

        [Fact]
        public void TheRefillTimerCountsDownAndAWalletPushRestartsIt()
        {
            using (HostRun host = new HostRun())
            {
                // The daily wheel's timer runs at the same time and must not take the spin timer's place.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(spins: 45, edit: data =>
                {
                    data["SPIN_ACTIVATED"] = 1;
                    // The regen time is 65 s away, shown as 01:05, and reads 00:05 after the 60-s
                    // wait. The push sets it 3,600 s past its own time, so it restarts at 60:00
                    // and reads 59:5x. The daily time of 7,200 s would show as a two-hour timer.
                    data["SPIN_REGEN_TIME"] = Now + 65;
                    data["FREE_DAILY_SPIN_REMAINING_TIME"] = Now + 7200;
                }));
                host.Answer("push/wallet.json", new JObject
                {
                    ["extCode"] = "MSG_WALLET",
                    ["data"] = new JObject { ["FREE_SPINS"] = 50, ["CURRENT_TIME"] = Now + 70, ["SPIN_ACTIVATED"] = 1, ["SPIN_REGEN_TIME"] = Now + 70 + 3600 },
                }.ToString());

                // The push is read from the path that the host.Answer call above registered, under
                // host.Answers.
                string output = host.Run("state", "wait 60", "state", "push " + Path.Combine(host.Answers, "push", "wallet.json"), "state");

                Assert.Contains("_SpinTimerText: 5 spins in 01:0", State(output, 1));
                Assert.Contains("_SpinTimerText: 5 spins in 00:0", State(output, 2));
                Assert.Contains("_SpinTimerText: 5 spins in 59:5", State(output, 3));
                Assert.Contains("_FreeSpinCountText: 50/50", State(output, 3));
            }
        }

        [Fact]
        public void SlotOutputsAreTrimmedToTheirPayout()
        {
            using (HostRun host = new HostRun())
            {
                // No slot output at login: the reels show the fallback BAR, which pays B. A mix of
                // coin, bag and jackpot names no payout, and the next spin still goes.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data => data.Remove("SLOT_OUTPUT")));
                host.Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", Payouts(
                    Payout("\"COINS\":6000,\"FREE_SPINS\":49,\"SLOT_OUTPUT\":\"EAR\""),
                    Payout("\"FREE_SPINS\":48,\"SLOT_OUTPUT\":\"BSB\""),
                    Payout("\"COINS\":9000,\"FREE_SPINS\":47,\"SLOT_OUTPUT\":\"CBJ\""),
                    Payout("\"FREE_SPINS\":46,\"SLOT_OUTPUT\":\"CCC\"")));

                // Five spins send five SPINOUTPUT values; the state after the third shows 9,000
                // coins, a reward of 9,000 minus 6,000.
                string output = host.Run("tap SpinButton", "wait 2", "tap SpinButton", "wait 2", "tap SpinButton", "wait 2", "state",
                    "tap SpinButton", "wait 2", "tap SpinButton", "wait 2", "sent");

                Assert.Contains("\"SPINOUTPUT\":\"B\",", output);
                Assert.Contains("\"SPINOUTPUT\":\"\",", output);
                Assert.Contains("\"SPINOUTPUT\":\"BB\",", output);
                Assert.Contains("\"SPINOUTPUT\":\"CBJ\",", output);
                Assert.Contains("\"SPINOUTPUT\":\"CCC\",", output);
                Assert.Contains("coins 9000, spins 47", output);
                Assert.Contains("_RewardCoinText: 3,000", output);
            }
        }

        [Fact]
        public void ExtraSpinsArePaidBeforeFreeOnes()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data => data["EXTRA_SPINS"] = 3));

                // The login gives 3 extra spins; one spin takes the extra count from 3 to 2 while
                // the free count stays at 50/50.
                string output = host.Run("state", "tap SpinButton", "state");

                Assert.Contains("_ExtraSpinCountText: +3 spins", State(output, 1));
                Assert.Contains("_FreeSpinCountText: 50/50", State(output, 2));
                Assert.Contains("_ExtraSpinCountText: +2 spins", State(output, 2));
            }
        }

        // The n-th state print (from 1), up to the next command.
        static string State(string output, int n)
        {
            // parts[0] is the text before the first state print, so n counts from 1, and an n
            // beyond the number of prints throws. The echo of the next command starts with "\n> ",
            // which ends the slice.
            string[] parts = output.Split("> state");
            string part = parts[n];
            int end = part.IndexOf("\n> ");
            return (end < 0 ? part : part.Substring(0, end)).TrimEnd();
        }
    }
}
