/*
 * Checks localised popup text and sound volumes. WithReturningBonus gives a host whose login
 * carries a returning bonus, so a popup opens on the slot screen to read its text and to tap; the
 * caller owns and disposes that host. The last test runs SoundManager in-process on the stub
 * runtime to check that fades never leave a newly played sound quieter than the saved volume.
 */
using System.Collections.Generic;
using System.IO;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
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
                // Read at start as the device language.
                host.Settings["SYSTEM_LANGUAGE"] = "Spanish";

                string output = host.Run("state");

                // The popup's title and message come out in Spanish, with 300 filled in.
                Assert.Contains("[Popup] GenericPopup | Monedas | ¡Has recibido 300 monedas!", output);
                Assert.Contains("LanguageLabel/ltext: Language : Spanish", output);
            }
        }

        [Fact]
        public void SoundsPlayAtTheSavedVolume()
        {
            using (HostRun host = WithReturningBonus())
            {
                // Saved before the start: 0.4 for sounds, 0.2 for music.
                File.WriteAllText(Path.Combine(host.Data, "playerprefs.json"), "{\"KEY_VOLUME_SOUND\":0.4,\"KEY_VOLUME_MUSIC\":0.2}");

                string output = host.Run("tap Button1");

                Assert.Contains("[MasterAudio] TriggerPlaylistClip BM 1", output);
                Assert.Contains("[Audio] ThreeDSound plays SOUND1", output);
                // The click must be the very next line after the tap, at the saved 0.4.
                Assert.Contains("> tap Button1\n[Audio] SoundManager plays BUTTON_CLICK volume 0.4", output);
            }
        }

        // In-process: a sound played on a channel after its fade out, or over a running fade, plays
        // at the saved volume and stays there.
        [Fact]
        public void ASoundOnAFadedChannelPlaysAtTheSavedVolume()
        {
            try
            {
                SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
                // A pool of one source, so the AudioSource read below as channel is the one the
                // clips play on.
                SceneKit.Set(sound, "_Num_Sfx_AudioSource_Pool", 1);
                SceneKit.Set(sound, "_AudioMixerContainer", new List<SoundManager.AudioMixerGroupContainer>
                {
                    new SoundManager.AudioMixerGroupContainer(null, SoundManager.AudioMixerGroupType.MIXER_SFX),
                });
                // One step lets the component set itself up from these fields before use.
                StubRuntime.Step();
                sound.SetSoundVolume(0.8f);
                AudioSource channel = sound.GetComponent<AudioSource>();
                // 22050 samples at 44100 Hz make a half-second clip.
                AudioClip clip = AudioClip.Create("Coin", 22050, 1, 44100, false);

                sound.PlaySFXClip(clip);
                sound.FadeOffSound(channel, 0.2f);
                // One second outlasts the 0.2 s fade.
                StubRuntime.RunSeconds(1f);
                sound.PlaySFXClip(clip);
                Assert.Equal(0.8f, channel.volume);

                sound.FadeOffSound(channel, 1f);
                // 0.3 s into a 1 s fade, so the fade is still running when the clip plays.
                StubRuntime.RunSeconds(0.3f);
                sound.PlaySFXClip(clip);
                // This runs past the fade's end; the volume must still be 0.8.
                StubRuntime.RunSeconds(1f);
                Assert.Equal(0.8f, channel.volume);
            }
            finally
            {
                StubRuntime.Reset();
            }
        }
    }
}
