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
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return mParams.TryGetValue(name, out value);
        }

        public bool ClearFloat(string name)
        {
            return mParams.Remove(name);
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
