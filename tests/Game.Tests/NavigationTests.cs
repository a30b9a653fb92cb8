/*
 * Checks moving between screens through HostRun: swipes, the side menu, the top bar, the debug
 * currency buttons, menu unlock levels and the slot test scene, plus an in-process slideshow.
 * Assertions mostly read ordered output with regexes, or the text after a command via After, which
 * searches the echoed "> command" lines.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class NavigationTests
    {
        // The output from the last occurrence of the marker on.
        static string After(string output, string marker)
        {
            return output.Substring(output.LastIndexOf(marker, StringComparison.Ordinal));
        }

        [Fact]
        public void SwipesMenuAndTopBarMoveBetweenTheScreens()
        {
            using (HostRun host = new HostRun())
            {
                // 1,500,000,000 coins start the wallet, so the debit below shows as a drop to
                // 500,000,000.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(coins: 1500000000));
                // The shield and coin buttons send TEST_CURRENCY; this one empty answer serves
                // both.
                host.Answer("gamesparks/LogEventRequest.TEST_CURRENCY.json", "{\"scriptData\":{}}");

                string output = host.Run("swipe left", "swipe left", "state", "tap K_DAILY_BONUS", "tap SlotMachineButton",
                    "swipe down", "swipe up", "tap NavRestaurant", "tap NavSlot", "tap AddShieldButton", "sent", "tap RemoveCoinsButton", "sent", "state");

                // The menu text is read after the second swipe left.
                string menu = After(output, "> swipe left");
                Assert.Contains("[Screen] UserRestaurant", output);
                Assert.Contains("UiMenu/_MenuPanel/K_DAILY_BONUS/_Text: Daily Bonus", menu);
                // (?s) lets .* cross lines, so each command must be followed, in this order, by
                // the screen it leads to.
                Assert.Matches("(?s)tap K_DAILY_BONUS.*\\[Screen\\] DailyBonus.*tap SlotMachineButton.*\\[Screen\\] SlotMachine"
                    + ".*swipe down.*\\[Screen\\] DailyBonus.*swipe up.*\\[Screen\\] SlotMachine"
                    + ".*tap NavRestaurant.*\\[Screen\\] UserRestaurant.*tap NavSlot.*\\[Screen\\] SlotMachine", output);
                Assert.Contains("\"TYPE\":\"DEBIT\"", After(output, "> tap RemoveCoinsButton"));
                string state = After(output, "> state");
                // 1,500,000,000 less the debit leaves 500,000,000; one shield was added.
                Assert.Contains("coins 500000000, spins 50, shields 1", state);
                // One shield shows one icon, Shield0.
                Assert.Contains("UiTopBar/Shield0/Label: shield", state);
                Assert.DoesNotContain("Shield1", state);
            }
        }

        // Swipes do nothing while a popup is open or the side menu covers the screen.
        [Fact]
        public void SwipesAreBlockedByAPopupAndTheMenu()
        {
            using (HostRun host = new HostRun())
            {
                // The store popup is open for the first swipe, the side menu for the swipes after
                // MenuButton.
                string output = host.Run("tap StoreButton", "swipe left", "tap Close", "tap MenuButton", "swipe down", "swipe right", "swipe left");

                Assert.Contains("[Popup] PfStorePopup", output);
                Assert.DoesNotContain("[Screen] DailyBonus", output);
                // \s+ between two echoed commands means the blocked swipe printed nothing; only
                // the last swipe left shows a screen.
                Assert.Matches("(?s)> swipe left\\s+> tap Close.*> swipe right\\s+> swipe left\\s+\\[Screen\\] UserRestaurant", output);
            }
        }

        // An entry shows from its unlock level on; the leaderboard entry never shows.
        [Fact]
        public void MenuEntriesShowFromTheirUnlockLevel()
        {
            using (HostRun host = new HostRun())
            {
                // Player level 2: pets unlock at 2, daily spin and gacha at 3.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(level: 2, edit: data =>
                    data["FeatureUnlocks"] = JObject.Parse("{\"DailySpinUnlockLevel\":3,\"PetUnlockLevel\":2,\"GachaUnlockLevel\":3}")));

                string state = host.Run("tap MenuButton", "state");

                Assert.Contains("K_PETS/_Text", state);
                Assert.Contains("K_MAP/_Text", state);
                Assert.DoesNotContain("K_DAILY_BONUS/_Text", state);
                Assert.DoesNotContain("K_COLLECTION/_Text", state);
                Assert.DoesNotContain("K_LEADERBOARD/_Text", state);
            }
        }

        [Fact]
        public void SlotTestSceneSpinsAndStopsTheReelsOnTheChosenSymbols()
        {
            // Scene makes the host start the slot test scene.
            using (HostRun host = new HostRun { Scene = "SlotTest" })
            {
                // choose sets a value on a named control of the scene before the spin;
                // JackpotButton switches the jackpot on.
                string output = host.Run("choose Result1 2", "choose Result2 6", "choose StopAnim3 2", "tap JackpotButton",
                    "tap SpinButton", "tap StopButton", "state");

                Assert.Contains("[Reel] Reel1 stopped by StopAnim 1 on Attack", output);
                Assert.Contains("[Reel] Reel2 stopped by StopAnim 1 on JackPot", output);
                Assert.Contains("[Reel] Reel3 stopped by StopAnim 3 on Coin", output);
                Assert.Contains("JackpotButton/Label: JackPot Enabled", output);
            }
        }

        // In-process: a looping slideshow starts again from its first image after its last.
        [Fact]
        public void ALoopingSlideshowShowsItsFirstImageAgain()
        {
            try
            {
                SwitchImages slideshow = new GameObject("Slideshow").AddComponent<SwitchImages>();
                slideshow._BGImage = slideshow.gameObject.AddComponent<Image>();
                // Two images, one second each.
                slideshow._BgSprites = new[] { Sprite.CreateBlank("Loading1"), Sprite.CreateBlank("Loading2") };
                slideshow._ChangeDuration = 1;
                slideshow._Loop = true;
                slideshow.loadingBarLogo = new GameObject("Logo");

                // 3.5 s is longer than both images together, so the slideshow has gone past its
                // last image.
                StubRuntime.RunSeconds(3.5f);

                Assert.Equal("Loading1", slideshow._BGImage.sprite.name);
            }
            finally
            {
                StubRuntime.Reset();
            }
        }
    }
}
