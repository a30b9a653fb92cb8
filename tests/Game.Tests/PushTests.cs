/*
 * Sends server pushes and network drops into scripted runs and checks how the game reacts. Push
 * and Session write a message file into the run's folder and return the command that replays it.
 * They are called while host.Run's arguments are built, so every file exists before the run
 * starts. An answer given as a JSON array holds a timeout first and a success second, standing for
 * a request that is cut off and then sent again.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // J19 server pushes (GSMsgHandler) and J26 interruptions (InteruptionHandler).
    public class PushTests
    {
        /// <summary>
        /// Five dish rows where only Dish0 is damaged; the attack push carries them, so the build
        /// screen then offers Tile0 as a repair (REMAKE, cost 500).
        /// </summary>
        const string DamagedDish0 = "\"DISH_LEVEL\":[{\"ID\":\"Dish0\",\"LEVEL\":1,\"DAMAGE\":1},{\"ID\":\"Dish1\",\"LEVEL\":1,\"DAMAGE\":0},"
            + "{\"ID\":\"Dish2\",\"LEVEL\":1,\"DAMAGE\":0},{\"ID\":\"Dish3\",\"LEVEL\":1,\"DAMAGE\":0},{\"ID\":\"Dish4\",\"LEVEL\":1,\"DAMAGE\":0}]";

        // Writes a ScriptMessage file into the run's folder and gives the command that pushes it.
        static string Push(HostRun host, string extCode, string data)
        {
            // messageId is "msg-" plus the code, which is how the DismissMessageRequest check
            // finds the pet-timer push.
            File.WriteAllText(Path.Combine(host.Folder, extCode + ".json"),
                "{\"@class\":\".ScriptMessage\",\"extCode\":\"" + extCode + "\",\"messageId\":\"msg-" + extCode + "\",\"data\":{" + data + "}}");
            return "push " + extCode + ".json";
        }

        [Fact]
        public void WalletPushUpdatesTheWalletAndRestartsTheSpinTimer()
        {
            using (HostRun host = new HostRun())
            {
                // SPIN_REGEN_TIME is 600 s after CURRENT_TIME, so the spin timer starts at 10:00
                // and reads 09:5x a moment later, as the pattern below allows.
                string output = host.Run(Push(host, "MSG_WALLET", "\"COINS\":6500,\"FREE_SPINS\":40,\"STARS\":3,\"SPIN_REGEN_TIME\":1797264600,\"CURRENT_TIME\":1797264000"), "state");

                Assert.Contains("coins 6500, spins 40, shields 0, stars 3", output);
                Assert.Contains("UiTopBar/_TextCoins: 6,500", output);
                Assert.Contains("UiTopBar/_TextStars: 3", output);
                Assert.Matches("_SpinTimerText: 5 spins in 09:5[0-9]", output);
            }
        }

        [Fact]
        public void PetAttackDailyAndSessionPushesReachTheirScreens()
        {
            using (HostRun host = new HostRun())
            {
                // A nonzero daily-spin time at login keeps the paid "Spin For $0.99" offer on the
                // daily wheel until the MSG_DAILY_REGEN push sets that time to 0.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data => data["FREE_DAILY_SPIN_REMAINING_TIME"] = 1797300000));
                host.Answer("gamesparks/DismissMessageRequest.json", "{}");

                string output = host.Run(
                    Push(host, "MSG_PET_TIMER", "\"TYPE\":\"ATTACK\",\"ACTIVE\":0,\"DEACTIVE_TIME\":0"), "sent",
                    "tap DailySpinButton", "state", Push(host, "MSG_DAILY_REGEN", "\"FREE_DAILY_SPIN_REMAINING_TIME\":0"), "state", "tap SlotMachineButton",
                    Push(host, "ATTACK_MESSAGE", "\"ID\":\"ATTACK\",\"RaiderName\":\"Chef Rosa\",\"DP\":\"ProfileImage4\"," + DamagedDish0),
                    "tap RestaurantButton", "tap BuildButton", "state", "tap UpgradeClose", "tap MenuButton", "tap K_NEWS", "state",
                    "tap Close", "push " + Session(host), "tap Button1");

                Assert.Contains("[Sent] DismissMessageRequest {\"messageId\":\"msg-MSG_PET_TIMER\"}", output);
                Assert.Contains("Tile0/Cost: 500", output);
                Assert.Contains("Tile0/Buy/Label: REMAKE", output);
                Assert.Contains("EnemyItem0/_Name: Chef Rosa", output);
                // The two push echoes split the output: the paid offer must appear before the
                // regen push and be gone between it and the attack push.
                int regen = output.IndexOf("> push MSG_DAILY_REGEN.json", StringComparison.Ordinal);
                int attack = output.IndexOf("> push ATTACK_MESSAGE.json", StringComparison.Ordinal);
                Assert.Contains("Spin For $0.99", output.Substring(0, regen));
                Assert.DoesNotContain("Spin For $0.99", output.Substring(regen, attack - regen));
                Assert.Contains("[Popup] GenericPopup | Session Ended |", output);
                Assert.Contains("[Application] Quit", output);
                // Everything after the first push is searched for logged System exceptions, so
                // none of the pushes may throw while it is handled.
                Assert.DoesNotContain("[Error] System.", output.Substring(output.IndexOf("> push", StringComparison.Ordinal)));
            }
        }

        static string Session(HostRun host)
        {
            File.WriteAllText(Path.Combine(host.Folder, "session.json"), "{\"@class\":\".SessionTerminatedMessage\"}");
            return "session.json";
        }

        [Fact]
        public void InterruptedUpgradeIsSentAgainWithItsUidOnceOnline()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", "[{\"error\":{\"error\":\"timeout\"}},"
                    + "{\"scriptData\":{\"UPGRADE_RETURN\":[{\"COINS\":4000,\"STARS\":1,\"DISH_ID\":\"Dish0\",\"DISH_LVL\":2,\"DAMAGE\":0,\"SUCCESS_STATUS\":1}]}}]");

                // The first send and the resend after "net on" must carry the same UID, and the
                // Button1 tap made while offline must add no send; the count of 2 below checks
                // both.
                string output = host.Run("tap RestaurantButton", "tap BuildButton", "tap Tile0/Buy", "net off", "tap Button1", "net on", "tap Button1", "wait 3", "sent", "state");

                Assert.Matches("Resuming interrupted DISH_UPGRADE \\(UID ([0-9]+)\\)", output);
                string uid = Regex.Match(output, "UID ([0-9]+)").Groups[1].Value;
                Assert.Equal(2, Regex.Matches(output, "\\[Sent\\] LogEventRequest.UPGRADE_DISH \\{\"DISH_ID\":0,\"DISH_STATUS\":0,\"INTERUPT_UID\":" + uid + "\\}").Count);
                Assert.Contains("coins 4000, spins 50, shields 0, stars 1", output);
            }
        }

        [Fact]
        public void OfflineTapsShowThePopupAndSpendNothing()
        {
            using (HostRun host = new HostRun())
            {
                string output = host.Run("net off", "hold SpinButton 0.2", "tap Button1", "tap RestaurantButton", "tap BuildButton", "tap Tile0/Buy", "sent", "state");

                // One NO INTERNET popup comes for the held spin and one for the dish purchase;
                // coins and spins stay at their login values because neither request goes out.
                Assert.Equal(2, Regex.Matches(output, "\\[Popup\\] GenericPopup \\| NO INTERNET").Count);
                Assert.DoesNotContain("SPINPAYOUT", output);
                Assert.DoesNotContain("UPGRADE_DISH", output);
                Assert.Contains("coins 5000, spins 50,", output);
                Assert.Contains("Button1/Label: OK", output);
            }
        }

        [Fact]
        public void InterruptedSpinIsSentAgainWithItsUid()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", "[{\"error\":{\"error\":\"timeout\"}},"
                    + "{\"scriptData\":{\"SPIN_PAYOUT\":[{\"COINS\":5600,\"FREE_SPINS\":49,\"SLOT_OUTPUT\":\"CCB\"}]}}]");

                string output = host.Run("hold SpinButton 0.2", "tap Button1", "wait 5", "sent", "state");

                Assert.Contains("[Popup] GenericPopup | NO INTERNET", output);
                string uid = Regex.Match(output, "Resuming interrupted SPIN \\(UID ([0-9]+)\\)").Groups[1].Value;
                // An empty match means the resume line was never printed.
                Assert.NotEqual(string.Empty, uid);
                Assert.Equal(2, Regex.Matches(output, "\\[Sent\\] LogEventRequest.SPINPAYOUT .*\"INTERUPT_UID\":" + uid + "\\}").Count);
                Assert.Contains("coins 5600, spins 49,", output);
            }
        }
    }
}
