// Stand-in for Master Audio (DarkTonic.MasterAudio): plays nothing; each call is kept in MasterAudio.Played and logged.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static readonly List<(string Call, string Group, float Volume)> Played = new List<(string Call, string Group, float Volume)>();

        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f)
        {
            Record("PlaySoundAndForget", sType, volumePercentage);
            // Always true here; Master Audio returns false when the sound could not be played.
            return true;
        }

        public static void PlaySound(string sType, float volumePercentage = 1f)
        {
            Record("PlaySound", sType, volumePercentage);
        }

        public static void StopAllOfSound(string sType)
        {
            Record("StopAllOfSound", sType, 0f);
        }

        public static void TriggerPlaylistClip(string clipName)
        {
            Record("TriggerPlaylistClip", clipName, 1f);
        }

        private static void Record(string call, string group, float volume)
        {
            Played.Add((call, group, volume));
            Debug.Log("[MasterAudio] " + call + " " + group + " " + volume.ToString(CultureInfo.InvariantCulture));
        }
    }
}
