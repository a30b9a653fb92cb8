/*
 * Plays music, sound effects and UI sounds through two fixed pools of AudioSource components that
 * Start adds to this GameObject, one routed to the SFX mixer group and one to the music group.
 * Clips are looked up by enum in lists filled in the inspector. Each pooled source sits in an
 * AudioSourceContainer whose PlayTime holds the Time.time at which it was handed out, or 0 when
 * free. A coroutine resets PlayTime every 0.2 seconds for sources that stopped, and GetAudioSource
 * reuses a free source or takes over the one handed out longest ago. Sound and music volumes live
 * in PlayerPrefs and scale each play's volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

//Api Document
//https://docs.unity3d.com/ScriptReference/AudioSource.html
//https://docs.unity3d.com/ScriptReference/AudioSource-loop.html
//https://docs.unity3d.com/ScriptReference/AudioClip.html

public class SoundManager : MonoBehaviour     
{
    /// <summary>
    /// Filled lazily by Instance on first access.
    /// </summary>
    private static SoundManager sInstance;    
    private AudioListener mAudioListener;
    /// <summary>
    /// UI sounds and SFX share this pool, so together they can play at most this many at once.
    /// </summary>
    [SerializeField] private int _Num_Sfx_AudioSource_Pool;    //Number of Audio sourfce on scene   
    [SerializeField] private int _Num_Music_AudioSource_Pool;    //Number of Audio sourfce on scene   
    public float _MinVol;
    [SerializeField] private AudioMixer _MasterMixer;
    [SerializeField] private List<SoundContainer_MUSIC> _MusicSoundContainerList = new List<SoundContainer_MUSIC>();    
    [SerializeField] private List<SoundContainer_SFX> _SfxSoundContainerList = new List<SoundContainer_SFX>();        
    [SerializeField] private List<SoundContainer_UISOUND> _UISoundSoundContainerList = new List<SoundContainer_UISOUND>();
    [SerializeField] private List<SoundContainer_THREEDSOUND> _ThreeDSoundSoundContainerList = new List<SoundContainer_THREEDSOUND>();
    /// <summary>
    /// Default returned by pSoundVolume and pMusicVolume when no value is saved yet.
    /// </summary>
    public float _MaxVol = 1f;

    /// <summary>
    /// Both pools are empty until Start runs InitAudioSourcePool; before that GetAudioSource
    /// returns null and play calls do nothing.
    /// </summary>
    private List<AudioSourceContainer> mSFXAudioSourcePoolList = new List<AudioSourceContainer>();
    private List<AudioSourceContainer> mMusicAudioSourcePoolList = new List<AudioSourceContainer>();
    /// <summary>
    /// Inspector list that maps a group type to a mixer group; GetAudiioMixerGroup uses the first
    /// entry with a matching type.
    /// </summary>
    [SerializeField] private List<AudioMixerGroupContainer> _AudioMixerContainer = new List<AudioMixerGroupContainer>();

    //Sound Name Related Method Starts
    //Add new enum value here on new client request
    //Music Enum
    public enum MUSIC
    {
        MENU_BG,
    }

    //SFX Enum
    public enum SFX
    {
        COINCOLLECT
    }

    //UISOUND Enum
    public enum UISOUND
    {
        BUTTON_CLICK,        
        WIN,
        LOSE,
    }

    public enum THREEDSOUND
    {
        SOUND1
    }

    public enum AudioMixerGroupType
    {
        MIXER_MUSIC,
        MIXER_SFX,
    }
    //Sound Name Related Method Ends

    public static SoundManager Instance
    {
        // Searches the scene only while the cached value is null, and returns null if no
        // SoundManager exists.
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<SoundManager>();
            }

            return sInstance;
        }
    }


    private void Start()
    {
        mAudioListener = FindObjectOfType<AudioListener>();
        // The pools must exist before the volume setters below run, because those setters write to
        // every pooled source.
        InitAudioSourcePool();

        StartCoroutine(CheckForQueueStatus());
        // Reads the saved (or default) volume and writes it back, which pushes it onto every
        // source in the new pools.
        SetMusicVolume(pMusicVolume);
        SetSoundVolume(pSoundVolume);
    }

    /// <summary>
    /// Both loops build sources that neither loop nor play on awake; they differ only in the mixer
    /// group and the pool list they join.
    /// </summary>
    void InitAudioSourcePool()
    {
        //SFX
        for (int i = 0; i < _Num_Sfx_AudioSource_Pool; i++)
        {
            AudioSourceContainer audioSourceContainer = new AudioSourceContainer(gameObject.AddComponent<AudioSource>(), 0f);
            AudioSource audioSource = audioSourceContainer.Asr;
            audioSource.loop = false;
            audioSource.playOnAwake = false;
            audioSource.outputAudioMixerGroup = GetAudiioMixerGroup(AudioMixerGroupType.MIXER_SFX);
            mSFXAudioSourcePoolList.Add(audioSourceContainer);
        }

        //MUSIC
        for (int i = 0; i < _Num_Music_AudioSource_Pool; i++)
        {
            AudioSourceContainer audioSourceContainer = new AudioSourceContainer(gameObject.AddComponent<AudioSource>(), 0f);
            AudioSource audioSource = audioSourceContainer.Asr;
            audioSource.loop = false;
            audioSource.playOnAwake = false;
            audioSource.outputAudioMixerGroup = GetAudiioMixerGroup(AudioMixerGroupType.MIXER_MUSIC);
            mMusicAudioSourcePoolList.Add(audioSourceContainer);
        }
    }

    public AudioMixerGroup GetAudiioMixerGroup(AudioMixerGroupType audioMixerGroupType_)
    {
        // Needs an entry for the requested type in _AudioMixerContainer: Find returns null
        // otherwise, and reading the group from that null throws.
        return _AudioMixerContainer.Find(obj => obj.AudioMixerGroupType == audioMixerGroupType_).AudioMixerGroupComponent;
    }

    public void SetSoundMixerVolume(float vol)
    {
        // "SFXVol" must match an exposed parameter name on _MasterMixer; SetFloat changes nothing
        // when it does not.
        _MasterMixer.SetFloat("SFXVol", vol);
    }

    public void SetMusicMixerVolume(float vol)
    {
        _MasterMixer.SetFloat("MusicVol", vol);
    }

    /// <summary>
    /// Runs for the lifetime of this component. It marks a channel free only after its source
    /// stops, and a paused source counts as not playing here.
    /// </summary>
    IEnumerator CheckForQueueStatus()
    {
        while (true)
        {
            for (int i = 0; i < mSFXAudioSourcePoolList.Count; i++)
            {
                AudioSourceContainer audioSourceContainer = mSFXAudioSourcePoolList[i];
                if (audioSourceContainer.PlayTime > 0f)
                {
                    if (audioSourceContainer.Asr.isPlaying == false)
                    {
                        audioSourceContainer.PlayTime = 0f;                                                
                    }
                }
            }

            for (int i = 0; i < mMusicAudioSourcePoolList.Count; i++)
            {
                AudioSourceContainer audioSourceContainer = mMusicAudioSourcePoolList[i];
                if (audioSourceContainer.PlayTime > 0f)
                {
                    if (audioSourceContainer.Asr.isPlaying == false)
                    {
                        audioSourceContainer.PlayTime = 0f;
                    }
                }
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Gets its result in two passes. First it counts channels whose PlayTime is 0 or less. If any
    /// exist, it takes the first source that is not playing, which need not be the one that was
    /// counted. Otherwise it takes over the channel with the smallest PlayTime, replacing whatever
    /// that channel is playing. Either way the chosen channel is stamped with Time.time. The result
    /// is null on an empty pool, or when a free channel was counted but every source still reports
    /// playing.
    /// </summary>
    AudioSource GetAudioSource(List<AudioSourceContainer> audioSourceContainerList_ )
    {
        AudioSourceContainer audioSourceContainer = null;

        //Check for available channel, in which soure is not played
        int availableChannel = 0;

        for (int i = 0; i < audioSourceContainerList_.Count; i++)
        {
            if (audioSourceContainerList_[i].PlayTime <= 0f)
            {
                availableChannel++;
            }
        }

        //If available is fount return accordingly
        if (availableChannel > 0)
        {
            for (int i = 0; i < audioSourceContainerList_.Count; i++)
            {
                if (audioSourceContainerList_[i].Asr.isPlaying == false)
                {
                    audioSourceContainer = audioSourceContainerList_[i];
                    break;
                }
            }

            if (audioSourceContainer != null)
            {
                audioSourceContainer.PlayTime = Time.time;
                return audioSourceContainer.Asr;
            }
        }
        else
        {
            // Example: with PlayTimes 3.1, 1.5 and 2.0, the second channel, which started
            // earliest, is interrupted and reused.
            audioSourceContainer = GetMinTimeAudioSourceContainer(audioSourceContainerList_);
            if (audioSourceContainer != null)
            {
                audioSourceContainer.PlayTime = Time.time;
                return audioSourceContainer.Asr;
            }
        }

        return null;
    }

    /// <summary>
    /// A linear scan for the smallest PlayTime; on a tie the lowest index wins.
    /// </summary>
    AudioSourceContainer GetMinTimeAudioSourceContainer(List<AudioSourceContainer> audioSourceContainerList_)
    {
        if(audioSourceContainerList_.Count == 0)
        {
            return null;
        }

        int minTimeIndex = 0;
        float minTime = audioSourceContainerList_[0].PlayTime;

        for (int i = 1; i < audioSourceContainerList_.Count; i++)
        {
            if (audioSourceContainerList_[i].PlayTime < minTime)
            {
                minTime = audioSourceContainerList_[i].PlayTime;
                minTimeIndex = i;
            }
        }

        return audioSourceContainerList_[minTimeIndex];
    }

    /// <summary>
    /// Returns the first entry whose name matches, or null if the enum value has no entry. For SFX,
    /// each call may return a different random clip.
    /// </summary>
    public AudioClip GetSfxAudioClip(SFX soundName_)
    {
        for (int i = 0; i < _SfxSoundContainerList.Count; i++)
        {
            if (soundName_ == _SfxSoundContainerList[i].SoundName)
                return _SfxSoundContainerList[i].AudioClipSound;
        }
        return null;
    }

    public AudioClip GetMusicAudioClip(MUSIC soundName_)
    {
        for (int i = 0; i < _MusicSoundContainerList.Count; i++)
        {
            if (soundName_ == _MusicSoundContainerList[i].SoundName)
                return _MusicSoundContainerList[i].AudioClipSound;
        }
        return null;
    }

    public AudioClip GetUISoundAudioClip(UISOUND soundName_)
    {
        // List.Find also returns the first match, or null.
        SoundContainer_UISOUND soundContainer = _UISoundSoundContainerList.Find(obj => obj.SoundName == soundName_);

        if (soundContainer != null)
            return soundContainer.AudioClipSound;
        return null;
    }

    public AudioClip GetThreeDSoundAudioClip(THREEDSOUND soundName_)
    {
        SoundContainer_THREEDSOUND soundContainer = _ThreeDSoundSoundContainerList.Find(obj => obj.SoundName == soundName_);

        if (soundContainer != null)
            return soundContainer.AudioClipSound;
        return null;
    }

    public void PlaySFXSound(SFX soundName_, bool loop_ = false, float volume_ = 1f)
    {
        AudioSource audioSource = GetAudioSource(mSFXAudioSourcePoolList);

        if (null != audioSource)
        {
            audioSource.loop = loop_;            
            // The saved sound volume scales the per-call volume: 0.8 × 0.5 gives 0.4.
            audioSource.volume = pSoundVolume * volume_;
            audioSource.clip = GetSfxAudioClip(soundName_);
            audioSource.Play();
        }

    }

    /// <summary>
    /// Plays any clip given by the caller, never looping, on a channel from the SFX pool.
    /// </summary>
    public void PlaySFXClip(AudioClip clip, float volume_ = 1f)
    {
        AudioSource audioSource = GetAudioSource(mSFXAudioSourcePoolList);

        if (null != audioSource)
        {
            audioSource.loop = false;
            audioSource.volume = pSoundVolume * volume_;
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    public enum AUDIOFADETYPE
    {
        NONE, FADE_IN, FADE_OUT
    }

    /// <summary>
    /// The fade target is the saved sound volume times aVolume. Example: sound volume 0.8 and
    /// aVolume 0.5 fade toward 0.4.
    /// </summary>
    public AudioSource PlaySFXSound(SFX soundName, float duration, float aVolume, AUDIOFADETYPE fadetype, bool loop = false)
    {
        // A channel is claimed before the clip is checked. If the clip is missing, the channel
        // stays unused until the coroutine's next pass frees it, and the returned source is not
        // playing.
        AudioSource audioSource = GetAudioSource(mSFXAudioSourcePoolList);
        AudioClip clip = GetSfxAudioClip(soundName);
        if (null != audioSource && null !=clip)
        {
            audioSource.loop = loop;
            audioSource.clip = clip;
            audioSource.Play();
            // The volume is not set here because FadeAudio sets the starting volume straight away.
            StartCoroutine(FadeAudio(audioSource, duration, pSoundVolume * aVolume, fadetype));
        }
        return audioSource;
    }

    public void FadeOffSound(AudioSource aSource, float duration)
    {
        // Fades from the source's current volume down to 0 but never stops the source, so it keeps
        // playing silently.
        StartCoroutine(FadeAudio(aSource, duration, aSource.volume, AUDIOFADETYPE.FADE_OUT));
    }

    /// <summary>
    /// Any fadetype other than FADE_IN, NONE included, fades from aVolume down to 0. The volume is
    /// set to the start value straight away, before the first frame. The fade ends early once
    /// something else sets the volume, such as a new sound played on the channel.
    /// </summary>
    private IEnumerator FadeAudio(AudioSource asr, float duration, float aVolume, AUDIOFADETYPE fadetype)
    {
        var startVol = (fadetype == AUDIOFADETYPE.FADE_IN) ? 0f : aVolume;
        var endVol = (fadetype == AUDIOFADETYPE.FADE_IN) ? aVolume : 0f;

        asr.volume = startVol;
        float lastVol = asr.volume;
        float i = 0;
        // Step is the fraction of the fade covered per second. A duration of 0 makes step
        // infinite, so on the first pass the Lerp clamps to endVol and the loop ends.
        float step = 1f / duration;
        // Comparing the volume with the last value this coroutine wrote detects any other write to
        // the volume.
        while (i < 1.0f && asr.volume == lastVol)
        {
            i += step * Time.deltaTime;
            asr.volume = Mathf.Lerp(startVol, endVol, i);
            lastVol = asr.volume;
            // Example: duration 2 s at 0.02 s per frame gives step 0.5, so i grows by 0.01 per
            // pass and the fade takes about 100 passes.
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    /// <summary>
    /// Sets the output group on every play, so a channel routed elsewhere by one call returns to
    /// the music group on its next call with the default.
    /// </summary>
    public void PlayMusicSound(MUSIC soundName_, bool loop_ = false, float volume_ = 1f, AudioMixerGroupType audioMixerGroupType_ = AudioMixerGroupType.MIXER_MUSIC)
    {
        AudioSource audioSource = GetAudioSource(mMusicAudioSourcePoolList);
        AudioClip clip = GetMusicAudioClip(soundName_);
        if (null != audioSource && null != clip)
        {
            audioSource.loop = loop_;
            audioSource.volume = pMusicVolume * volume_;
            audioSource.clip = clip;
            audioSource.outputAudioMixerGroup = GetAudiioMixerGroup(audioMixerGroupType_);
            audioSource.Play();
        }
    }

    /// <summary>
    /// Uses the SFX pool, so UI sounds compete with effects for channels and follow the sound
    /// volume and the SFX mixer group.
    /// </summary>
    public void PlayUISound(UISOUND soundName_, bool loop_ = false, float volume_ = 1f)
    {
        AudioSource audioSource = GetAudioSource(mSFXAudioSourcePoolList);

        AudioClip clip = GetUISoundAudioClip(soundName_);

        if (null != audioSource && null != clip)
        {
            audioSource.loop = loop_;
            audioSource.volume = pSoundVolume * volume_;
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    /// <summary>
    /// Stopping does not clear PlayTime; the coroutine frees the channels on its next pass.
    /// </summary>
    public void StopSFXSound()
    {
        for (int i = 0; i < mSFXAudioSourcePoolList.Count; i++)
        {
            mSFXAudioSourcePoolList[i].Asr.Stop();
        }
    }

    public void ResumeSFXSound()
    {
        for (int i = 0; i < mSFXAudioSourcePoolList.Count; i++)
        {
            mSFXAudioSourcePoolList[i].Asr.UnPause();
        }
    }

    public void PauseSFXSound()
    {
        for (int i = 0; i < mSFXAudioSourcePoolList.Count; i++)
        {
            mSFXAudioSourcePoolList[i].Asr.Pause();
        }
    }

    public void StopMusic()
    {
        for (int i = 0; i < mMusicAudioSourcePoolList.Count; i++)
        {
            mMusicAudioSourcePoolList[i].Asr.Stop();
        }
    }

    public void ResumeMusic()
    {
        for (int i = 0; i < mMusicAudioSourcePoolList.Count; i++)
        {
            mMusicAudioSourcePoolList[i].Asr.UnPause();
        }
    }

    public void PauseMusic()
    {
        for (int i = 0; i < mMusicAudioSourcePoolList.Count; i++)
        {
            mMusicAudioSourcePoolList[i].Asr.Pause();
        }
    }

    /// <summary>
    /// Music is stopped before SFX; the two pools are independent, so the order does not change the
    /// result.
    /// </summary>
    public void StopAllAudio()
    {
        StopMusic();
        StopSFXSound();
    }

    public void PauseAllAudio()
    {
        PauseMusic();
        PauseSFXSound();
    }

    public void ResumeAllAudio()
    {
        ResumeMusic();
        ResumeSFXSound();
    }

    /// <summary>
    /// Writes the raw value to every channel, replacing the per-play multiplier. A fade that is
    /// running ends when it sees this write.
    /// </summary>
    void SetSFXChanneVolume(float val)
    {
        for (int i = 0; i < mSFXAudioSourcePoolList.Count; i++)
        {
            mSFXAudioSourcePoolList[i].Asr.volume = val;
        }
    }

    void SetMusicChanneVolume(float val)
    {
        for (int i = 0; i < mMusicAudioSourcePoolList.Count; i++)
        {
            mMusicAudioSourcePoolList[i].Asr.volume = val;
        }
    }


    /// <summary>
    /// The getter reads PlayerPrefs on each access; the setter both saves the value and applies it
    /// to every SFX channel.
    /// </summary>
    public float pSoundVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("KEY_VOLUME_SOUND", _MaxVol);
        }
        set
        {
            PlayerPrefs.SetFloat("KEY_VOLUME_SOUND", value);
            SetSFXChanneVolume(value);
        }
    }

    /// <summary>
    /// Same as pSoundVolume, but for the music key and the music pool.
    /// </summary>
    public float pMusicVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("KEY_VOLUME_MUSIC", _MaxVol);
        }
        set
        {
            PlayerPrefs.SetFloat("KEY_VOLUME_MUSIC", value);
            SetMusicChanneVolume(value);
        }
    }

    /// <summary>
    /// Wrapper around pSoundVolume, so the value is saved as well as applied.
    /// </summary>
    public void SetSoundVolume(float aVol)
    {
        pSoundVolume = aVol;
    }

    public void SetMusicVolume(float aVol)
    {
        pMusicVolume = aVol;
    }

    /// <summary>
    /// Holds several clips for one SFX name; AudioClipSound picks among them at random on each
    /// read.
    /// </summary>
    [System.Serializable]
    public class SoundContainer_SFX
    {
        public SFX SoundName
        {
            get
            {
                return _SoundName;
            }

            set
            {
                _SoundName = value;
            }
        }

        public AudioClip AudioClipSound
        {
            get
            {
                // The int overload of Random.Range excludes the upper bound, so any index can be
                // picked. With an empty array it returns 0, and that index throws.
                return _Clip[UnityEngine.Random.Range(0, _Clip.Length)];
            }
        }

        /// <summary>
        /// Public, so Unity serializes it without SerializeField.
        /// </summary>
        public SFX _SoundName;

        [SerializeField] private AudioClip[] _Clip;
    }

    /// <summary>
    /// Music, UI and 3D containers each hold exactly one clip per name.
    /// </summary>
    [System.Serializable]
    public class SoundContainer_MUSIC
    {
        public SoundContainer_MUSIC(MUSIC soundName_, AudioClip audioClip_)
        {
            _Clip = audioClip_;
            _SoundName = soundName_;
        }

        public MUSIC SoundName
        {
            get
            {
                return _SoundName;
            }

            set
            {
                _SoundName = value;
            }
        }

        public AudioClip AudioClipSound
        {
            get
            {
                return _Clip;
            }

            set
            {
                _Clip = value;
            }
        }

        [SerializeField] private MUSIC _SoundName;

        [SerializeField] private AudioClip _Clip;
    }

    [System.Serializable]
    public class SoundContainer_UISOUND
    {
        public SoundContainer_UISOUND(UISOUND soundName_, AudioClip audioClip_)
        {
            _Clip = audioClip_;
            _SoundName = soundName_;
        }

        public UISOUND SoundName
        {
            get
            {
                return _SoundName;
            }

            set
            {
                _SoundName = value;
            }
        }

        public AudioClip AudioClipSound
        {
            get
            {
                return _Clip;
            }

            set
            {
                _Clip = value;
            }
        }

        [SerializeField] private UISOUND _SoundName;

        [SerializeField] private AudioClip _Clip;
    }

    [System.Serializable]
    public class SoundContainer_THREEDSOUND
    {
        public SoundContainer_THREEDSOUND(THREEDSOUND soundName_, AudioClip audioClip_)
        {
            _Clip = audioClip_;
            _SoundName = soundName_;
        }

        public THREEDSOUND SoundName
        {
            get
            {
                return _SoundName;
            }

            set
            {
                _SoundName = value;
            }
        }

        public AudioClip AudioClipSound
        {
            get
            {
                return _Clip;
            }

            set
            {
                _Clip = value;
            }
        }
        [SerializeField] private THREEDSOUND _SoundName;

        [SerializeField] private AudioClip _Clip;
    }

    /// <summary>
    /// Pairs a pooled source with its PlayTime: 0 means free, any other value is the Time.time at
    /// which GetAudioSource handed it out.
    /// </summary>
    [System.Serializable]

    public class AudioSourceContainer
    {
        public AudioSourceContainer(AudioSource asr_, float time_)
        {
            mAsr = asr_;
            mPlayTime = time_;
        }

        public AudioSource Asr
        {
            get
            {
                return mAsr;
            }

            set
            {
                mAsr = value;
            }
        }

        public float PlayTime
        {
            get
            {
                return mPlayTime;
            }

            set
            {
                mPlayTime = value;
            }
        }

        AudioSource mAsr;
        [SerializeField] float mPlayTime;
    }

    /// <summary>
    /// An inspector entry that ties an AudioMixerGroupType to the mixer group that sources of that
    /// type output to.
    /// </summary>
    [System.Serializable]
    public class AudioMixerGroupContainer
    {
        public AudioMixerGroupContainer(AudioMixerGroup audioMixerGroup_, AudioMixerGroupType audioMixerGroupType_)
        {
            mAudioMixerGroup = audioMixerGroup_;
            mAudioMixerGroupType = audioMixerGroupType_;
        }

        public AudioMixerGroup AudioMixerGroupComponent
        {
            get
            {
                return mAudioMixerGroup;
            }

            set
            {
                mAudioMixerGroup = value;
            }
        }

        public AudioMixerGroupType AudioMixerGroupType
        {
            get
            {
                return mAudioMixerGroupType;
            }

            set
            {
                mAudioMixerGroupType = value;
            }
        }

        [SerializeField] AudioMixerGroup mAudioMixerGroup;
        [SerializeField] AudioMixerGroupType mAudioMixerGroupType;
    }
}
