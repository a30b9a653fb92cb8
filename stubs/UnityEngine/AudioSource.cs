// Stand-in for UnityEngine.AudioSource: plays nothing; isPlaying holds for the clip's length (always when looping);
// each Play is logged with the clip and the volume.
using System.Globalization;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private bool mPlaying;
        private bool mPaused;
        private float mStart;
        private float mPausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Only stored: nothing here starts the clip on enable, whereas Unity plays it then when
        /// this is set.
        /// </summary>
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!mPlaying || mPaused)
                {
                    return false;
                }
                if (loop)
                {
                    return true;
                }
                return clip != null && Time.unscaledTime - mStart < clip.length;
            }
        }

        public void Play()
        {
            mPlaying = true;
            mPaused = false;
            mStart = Time.unscaledTime;
            Debug.Log("[Audio] " + name + " plays " + (clip == null ? "nothing" : clip.name) + " volume " + volume.ToString(CultureInfo.InvariantCulture));
        }

        public void Stop()
        {
            mPlaying = false;
            mPaused = false;
        }

        public void Pause()
        {
            if (mPlaying && !mPaused)
            {
                mPaused = true;
                mPausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (mPaused)
            {
                mPaused = false;
                mStart += Time.unscaledTime - mPausedAt;
            }
        }
    }
}
