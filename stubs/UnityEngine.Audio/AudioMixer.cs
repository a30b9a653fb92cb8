// Stand-in for UnityEngine.Audio.AudioMixer/AudioMixerGroup: keeps the exposed parameters; mixes nothing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> mParams = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            mParams[name] = value;
            // Always true; Unity returns false for unexposed names.
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
