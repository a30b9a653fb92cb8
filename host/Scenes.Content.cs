// The launch scene's content, localisation and sound part (J20, J21, J22): the file manager's
// source of data files, the languages of the I2 source, the language label, the sound pools and
// clips, a 3D sound and the popup buttons' click sound.
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// FileManager, I2Utility, SoundManager and PopupManager must already be shared in this
        /// scene, or the lookups below get null.
        /// </summary>
        static void SetupContent()
        {
            // A build for the content server (CONTENT_ROOT given) reads the files it downloads.
            SceneKit.Shared<FileManager>()._Offline = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CONTENT_ROOT"));

            LanguageSourceData source = SceneKit.Shared<I2Utility>().GetComponent<LanguageSource>().SourceData;
            // The four languages are appended, in this order, to the language list of the source
            // on the I2Utility's object.
            foreach (string language in new[] { "English", "Spanish", "French", "German" })
            {
                source.mLanguages.Add(new LanguageData { Name = language });
            }
            // A root named LanguageLabel, whose TextManager is shared through Root<T>.
            SceneKit.Root<TextManager>("LanguageLabel");

            SoundManager sound = SceneKit.Shared<SoundManager>();
            // The pool sizes and mixer settings are private serialized fields, so they are set by
            // name through SceneKit.Set.
            SceneKit.Set(sound, "_Num_Sfx_AudioSource_Pool", 4);
            SceneKit.Set(sound, "_Num_Music_AudioSource_Pool", 2);
            AudioMixer mixer = new AudioMixer { name = "MasterMixer" };
            SceneKit.Set(sound, "_MasterMixer", mixer);
            // Music and SFX are two groups on the same mixer, each tagged with its group type.
            SceneKit.Set(sound, "_AudioMixerContainer", new List<SoundManager.AudioMixerGroupContainer>
            {
                new SoundManager.AudioMixerGroupContainer(new AudioMixerGroup { name = "Music", audioMixer = mixer }, SoundManager.AudioMixerGroupType.MIXER_MUSIC),
                new SoundManager.AudioMixerGroupContainer(new AudioMixerGroup { name = "SFX", audioMixer = mixer }, SoundManager.AudioMixerGroupType.MIXER_SFX),
            });
            List<SoundManager.SoundContainer_UISOUND> uiSounds = new List<SoundManager.SoundContainer_UISOUND>();
            // One clip per UISOUND value, each named after its enum value, so every UI sound has a
            // clip.
            foreach (SoundManager.UISOUND name in Enum.GetValues(typeof(SoundManager.UISOUND)))
            {
                uiSounds.Add(new SoundManager.SoundContainer_UISOUND(name, Clip(name.ToString())));
            }
            SceneKit.Set(sound, "_UISoundSoundContainerList", uiSounds);
            SceneKit.Set(sound, "_ThreeDSoundSoundContainerList", new List<SoundManager.SoundContainer_THREEDSOUND>
            {
                new SoundManager.SoundContainer_THREEDSOUND(SoundManager.THREEDSOUND.SOUND1, Clip("SOUND1")),
            });
            SceneKit.Root<ThreeDSoundHandler>("ThreeDSound");

            foreach (PopupManager.PopupPrefab popup in SceneKit.Shared<PopupManager>()._ListPopupPrefabs)
            {
                // The true argument includes buttons on inactive objects; Commands.Tap calls each
                // button's UISoundHandler on the pointer down.
                foreach (Button button in popup._Prefab.GetComponentsInChildren<Button>(true))
                {
                    button.gameObject.AddComponent<UISoundHandler>();
                }
            }
        }

        static AudioClip Clip(string name)
        {
            // 22050 samples at 44100 Hz on one channel make a half-second silent clip.
            return AudioClip.Create(name, 22050, 1, 44100, false);
        }
    }
}
