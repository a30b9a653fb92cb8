using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class LocalisationSoundTests
    {
        // The login with a returning bonus: its popup opens on the slot screen.
        static HostRun WithReturningBonus()
        {
            HostRun host = new HostRun();
            host.Answer("gamesparks/DeviceAuthenticationRequest.json",
                Answers.Login(edit: data => data["RETURNING_BONUS"] = JArray.Parse("[{\"REWARDED_COINS\":300}]")));
            return host;
        }

        [Fact]
        public void TermsShowInTheDevicesLanguage()
        {
            using (HostRun host = WithReturningBonus())
            {
                host.Settings["SYSTEM_LANGUAGE"] = "Spanish";

                string output = host.Run("state");

                Assert.Contains("[Popup] GenericPopup | Monedas | ¡Has recibido 300 monedas!", output);
                Assert.Contains("LanguageLabel/ltext: Language : Spanish", output);
            }
        }

        [Fact]
        public void SoundsPlayAtTheSavedVolume()
        {
            using (HostRun host = WithReturningBonus())
            {
                File.WriteAllText(Path.Combine(host.Data, "playerprefs.json"), "{\"KEY_VOLUME_SOUND\":0.4,\"KEY_VOLUME_MUSIC\":0.2}");

                string output = host.Run("tap Button1");

                Assert.Contains("[MasterAudio] TriggerPlaylistClip BM 1", output);
                Assert.Contains("[Audio] ThreeDSound plays SOUND1", output);
                Assert.Contains("> tap Button1\n[Audio] SoundManager plays BUTTON_CLICK volume 0.4", output);
            }
        }
    }
}
