/*
 * Plays a THREEDSOUND clip looked up in SoundManager on this object's own AudioSource, fully
 * spatialized and routed to the SFX mixer group, once at Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ThreeDSoundHandler : MonoBehaviour
{
    AudioSource mAudioSource;

    [SerializeField] SoundManager.THREEDSOUND _MainSoundName;
    [SerializeField] bool _IsLoop;

    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
        // A value of 1 makes the source fully 3D, so its volume and panning follow its position
        // relative to the listener.
        mAudioSource.spatialBlend = 1;        
        // Needs a SoundManager in the scene with a MIXER_SFX entry by the time Awake runs.
        mAudioSource.outputAudioMixerGroup = SoundManager.Instance.GetAudiioMixerGroup(SoundManager.AudioMixerGroupType.MIXER_SFX);
        mAudioSource.loop = _IsLoop;
    }

    // Use this for initialization
    void Start ()
    {
        // The clip is null when the name has no entry.
        mAudioSource.clip = SoundManager.Instance.GetThreeDSoundAudioClip(_MainSoundName);
        PlaySound();
    }

    void PlaySound()
    {
        mAudioSource.Play();
    }

}
