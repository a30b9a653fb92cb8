/*
 * Checks the game's start through HostRun: the device login answer fills the wallet shown on the
 * slot screen, a missing remote config answer falls back to defaults without an exception, and an
 * enabled maintenance entry shows its popup before any login is sent.
 */
using Xunit;

namespace Game.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void StartEndsOnTheSlotScreenWithTheLoginWallet()
        {
            using (HostRun host = new HostRun())
            {
                // The state line echoes these numbers: coins 1234, spins 17, level 2.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(coins: 1234, spins: 17, level: 2));

                string output = host.Run("state");

                Assert.Contains("[GS] DeviceAuthenticationRequest -> ok", output);
                Assert.Contains("SwitchScene : Gameplay", output);
                Assert.Contains("[Screen] SlotMachine", output);
                Assert.Contains("coins 1234, spins 17", output);
                Assert.Contains("level 2,", output);
                Assert.Contains("restaurant Fastfood", output);
            }
        }

        // No remote config answer: the fetch fails and the start goes on with the defaults.
        [Fact]
        public void AFailedFetchStartsOnTheDefaults()
        {
            using (HostRun host = new HostRun())
            {
                // Removes the remote config answer from the host's answer folder, so the fetch
                // gets nothing.
                System.IO.File.Delete(System.IO.Path.Combine(host.Answers, "firebase", "remoteconfig.json"));

                string output = host.Run("state");

                Assert.Contains("Remote config fetch failed, defaults in use", output);
                // The defaults path must not end in a null dereference.
                Assert.DoesNotContain("NullReferenceException", output);
                Assert.Contains("[GS] DeviceAuthenticationRequest -> ok", output);
                Assert.Contains("[Screen] SlotMachine", output);
            }
        }

        [Fact]
        public void MaintenanceShowsItsPopupAndStopsTheLogin()
        {
            using (HostRun host = new HostRun())
            {
                // Enable 1 with an empty DeviceIds list turns maintenance on for the Android
                // entry; its title and description fill the popup.
                host.Answer("firebase/remoteconfig.json", Answers.RemoteConfig(maintenance: "{\"SystemUnderMaintenance\":{\"Android\":{\"Enable\":1,\"Popup_Title\":\"DOWN\",\"Popup_Des\":\"Back soon\",\"DeviceIds\":[]}}}"));

                string output = host.Run("state");

                Assert.Contains("[Popup] pfSystemUnderMaintenance | DOWN | Back soon", output);
                // The start stops at the popup, so no device login is sent.
                Assert.DoesNotContain("DeviceAuthenticationRequest", output);
            }
        }
    }
}
