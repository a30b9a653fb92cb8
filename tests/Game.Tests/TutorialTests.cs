/*
 * Tests drive a new player's login through a host that answers requests with canned JSON, feed it
 * scripted commands and check the text it prints. Game builds that host from step objects made by
 * Step and spin answers made by Payout. Steps then pulls the tutorial's progress markers out of
 * the output, in order, so each test can compare the exact sequence of steps reached. Other
 * asserts look for screens, popups and refused taps at set points of the output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    // J27 the tutorial: FTUEManager runs the FORCED_FTUE_STEPS of a new player's login.
    public class TutorialTests
    {
        // A step of FORCED_FTUE_STEPS; buttons names the buttons it shows ("build", "rank", "spin").
        static JObject Step(string screen, bool forced = true, string buttons = "", string popupText = null, bool tap = false,
            string gesture = "", int upgradeButton = -1, string swipe = "")
        {
            // Buttons are matched by substring, so "build rank spin" turns on all three. Popup is
            // set only when text is given, and InitialDelay 0 lets a step start without waiting.
            return new JObject
            {
                ["GameScreen"] = screen, ["IsForced"] = forced, ["InitialDelay"] = 0, ["SwipeActiveDirection"] = swipe,
                ["IsBuildButtonActive"] = buttons.Contains("build"), ["IsRankButtonActive"] = buttons.Contains("rank"),
                ["IsSpinButtonActive"] = buttons.Contains("spin"), ["Popup"] = popupText == null ? "" : "PfFTUEPopup",
                ["PopupText"] = popupText ?? "", ["TapForNextStep"] = tap, ["AnimationToPlay"] = gesture, ["UpgradeButtonId"] = upgradeButton,
            };
        }

        // A new player's login with these steps, and the spin answers in turn.
        static HostRun Game(JObject[] steps, params string[] payouts)
        {
            HostRun host = new HostRun();
            // FTUE_COMPLETE 0 makes the login start the tutorial, and the steps are nested under
            // "Steps" inside FORCED_FTUE_STEPS.
            host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data =>
            {
                data["FTUE_COMPLETE"] = 0;
                data["FORCED_FTUE_STEPS"] = new JObject { ["Steps"] = new JArray(steps) };
            }));
            // The payouts are joined into one JSON array; with none given the answer is "[]".
            host.Answer("gamesparks/LogEventRequest.SPINPAYOUT.json", "[" + string.Join(",", payouts) + "]")
                .Answer("gamesparks/LogEventRequest.INCREMENT_SPIN_COUNT.json", "{\"scriptData\":{}}");
            return host;
        }

        static string Payout(long coins, string next, string more = "")
        {
            // Payout(6000, "AAA") gives
            // {"scriptData":{"SPIN_PAYOUT":[{"COINS":6000,"SLOT_OUTPUT":"AAA"}]}}. The text in
            // more goes in raw after SPIN_PAYOUT, so it must begin with a comma.
            return "{\"scriptData\":{\"SPIN_PAYOUT\":[{\"COINS\":" + coins + ",\"SLOT_OUTPUT\":\"" + next + "\"}]" + more + "}}";
        }

        static string[] Steps(string output)
        {
            // Group 1 keeps only "step N" or "complete", without the "[FTUE] " prefix, in the
            // order they appear.
            return Regex.Matches(output, @"\[FTUE\] (step \d+|complete)").Select(m => m.Groups[1].Value).ToArray();
        }

        // Welcome, build, upgrade dish 0, swipe to the slot, spin, spin the attack, arrive on the
        // attack screen; the last step lasts through the attack and a raid until the server answers
        // FTUE_COMPLETE. A swipe does nothing at the build step and ends no spin step.
        [Fact]
        public void ANewPlayerIsTakenThroughTheStepsToTheEndOfTheTutorial()
        {
            // Eight steps, numbered 0 to 7 in the output; only the last is not forced.
            JObject[] steps =
            {
                Step("Restaurant", popupText: "Welcome chef!", tap: true),
                Step("Restaurant", buttons: "build", gesture: "BuildTap", upgradeButton: 0),
                Step("Upgrade", gesture: "UpgradeTap", upgradeButton: 0),
                Step("Restaurant", swipe: "Right", gesture: "SwipeRight"),
                Step("Slot", buttons: "spin", gesture: "SpinTap"),
                Step("Slot", buttons: "spin", gesture: "SpinTap"),
                Step("EnemyAttack"),
                Step("Slot", forced: false, buttons: "build rank spin", upgradeButton: 5),
            };
            // Five dishes, Dish0 to Dish4, all at level 3 with damage 0, fill the attack that the
            // first spin returns.
            string attack = ",\"ATTACK_DETAILS\":[{\"ID\":\"B7\",\"LEVEL\":1,\"ATTACK_RESULT\":1,\"ATTACK_REWARD\":300,\"NAME\":\"Chef Bot\",\"DP\":\"ProfileImage2\",\"DISH_DEITAILS\":["
                + string.Join(",", Enumerable.Range(0, 5).Select(i => "{\"ID\":\"Dish" + i + "\",\"LEVEL\":3,\"DAMAGE\":0}")) + "]}]";
            // Three spins are answered in turn: the first brings the attack, and the third ends
            // the tutorial with 12300 coins.
            using (HostRun host = Game(steps, Payout(6000, "AAA", attack), Payout(6300, "RRR"), Payout(12300, "CC", ",\"FTUE_COMPLETE\":1")))
            {
                // This is the answer to the dish upgrade made at step 2.
                host.Answer("gamesparks/LogEventRequest.UPGRADE_DISH.json", "{\"scriptData\":{\"UPGRADE_RETURN\":[{\"STARS\":1,\"DISH_ID\":\"Dish0\",\"DISH_LVL\":2,\"DAMAGE\":0,\"SUCCESS_STATUS\":1,\"COINS\":4000}]}}");

                // The first StoreButton tap comes before any step allows it, and the last comes
                // after the tutorial ends. The swipe right at step 1 must change nothing.
                string output = host.Run("tap StoreButton", "state", "tap Button1", "swipe right", "tap BuildButton", "tap Tile0/Buy", "wait 3", "swipe right",
                    "swipe left", "swipe right", "tap SpinButton", "wait 6", "tap SpinButton", "wait 8", "tap Button1", "wait 4", "tap Button1", "tap Dish0", "wait 6",
                    "tap Button2", "wait 3", "tap Button2", "wait 3", "tap SpinButton", "wait 8", "tap Button1", "wait 6", "tap Button1",
                    "tap Counter/RaidPoint", "wait 4", "tap Counter2/RaidPoint", "wait 4", "tap Jar/RaidPoint", "wait 6", "tap Button2", "wait 3",
                    "state", "tap StoreButton");

                Assert.Equal(new[] { "step 0", "step 1", "step 2", "step 3", "step 4", "step 5", "step 6", "step 7", "complete" }, Steps(output));
                // The swipe is ignored at the build step, so the next marker shows up only after
                // BuildButton.
                Assert.Contains("> swipe right\n> tap BuildButton\n[FTUE] step 2", output);
                // Once the slot has been reached, free swipes move between screens without a step
                // marker.
                Assert.Contains("> swipe left\n[Screen] UserRestaurant\n> swipe right\n[Screen] SlotMachine\n> tap SpinButton", output);
                Assert.Contains("PfFTUEPopup/_TextPopup: Welcome chef!", output);
                Assert.Contains("no such button: StoreButton", output);
                // Searching only from the step 7 marker shows that the completion flag arrives
                // while the last step is running.
                Assert.Contains("FTUE_COMPLETE : 1", output.Substring(output.IndexOf("[FTUE] step 7")));
                Assert.Contains("coins 12300,", output);
                // The last state command must show the slot screen.
                Assert.Contains("screen SlotMachine", output.Substring(output.LastIndexOf("> state")));
                Assert.Contains("[Popup] PfStorePopup", output);
            }
        }

        // A tap step waits for the tap catcher, a popup step for its button, with the term of its
        // text; each step shows only its buttons, and the last one done ends the tutorial.
        [Fact]
        public void StepsRunInOrderEachShowingItsButtons()
        {
            JObject[] steps =
            {
                Step("Restaurant", tap: true),
                Step("Restaurant", popupText: "K_FTUE_ALARM", tap: true),
                Step("Restaurant", buttons: "build", gesture: "BuildTap", upgradeButton: 0),
            };
            using (HostRun host = Game(steps))
            {
                // BuildButton is refused at step 0, which shows no buttons. The second TapCatcher
                // tap is refused because the popup step waits for Button1.
                string output = host.Run("tap BuildButton", "tap TapCatcher", "tap TapCatcher", "state", "tap Button1", "state", "tap BuildButton", "state");

                Assert.Equal(new[] { "step 0", "step 1", "step 2", "complete" }, Steps(output));
                Assert.Contains("no such button: BuildButton", output);
                Assert.Contains("no such button: TapCatcher", output);
                // The popup shows the text of the term K_FTUE_ALARM, not the term itself.
                Assert.Contains("PfFTUEPopup/_TextPopup: You got an alarm!", output);
                // The hand gesture is looked for only after step 2 starts.
                Assert.Contains("FTUEManager/Gesture/Label: hand", output.Substring(output.IndexOf("[FTUE] step 2")));
                Assert.Contains("Tile0/DishName: Smoked Ribs", output);
                // After the last step the gesture is gone.
                Assert.DoesNotContain("Gesture/Label", output.Substring(output.LastIndexOf("> state")));
            }
        }

        // A step that is not forced outlasts spins until the server answers FTUE_COMPLETE 1.
        [Fact]
        public void TheLastStepWaitsForTheServersFTUEComplete()
        {
            // The slot step is not forced, so finishing its spin does not end it.
            JObject[] steps = { Step("Restaurant", swipe: "Right"), Step("Slot", forced: false, buttons: "spin", gesture: "SpinTap") };
            // The first spin answers FTUE_COMPLETE 0 and the second answers 1.
            using (HostRun host = Game(steps, Payout(5200, "CCC", ",\"FTUE_COMPLETE\":0"), Payout(5400, "CCC", ",\"FTUE_COMPLETE\":1")))
            {
                string output = host.Run("swipe right", "tap SpinButton", "wait 6", "tap SpinButton", "wait 6");

                Assert.Equal(new[] { "step 0", "step 1", "complete" }, Steps(output));
                // "complete" must not appear before the second spin.
                Assert.DoesNotContain("[FTUE] complete", output.Substring(0, output.LastIndexOf("> tap SpinButton")));
            }
        }
    }
}
