/*
 * Static wrappers that play, stop or switch sounds in MasterAudio by group or clip name, with the
 * int volume passed straight through.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class MasterAudioHelper : MonoBehaviour {

    public static bool PlaySoundAndForget(string aGroupName,int volume = 1)
    {
        return MasterAudio.PlaySoundAndForget(aGroupName, volume);
    }
	public static void PlaySound(string aGroupName,int volume = 1)
	{
        MasterAudio.PlaySound(aGroupName, volume);
	}

    public static void StopSound(string aGroupName){
        MasterAudio.StopAllOfSound(aGroupName);
    }

    public static void ChangeBGSound(string aClipName){
        // Switches the background music by triggering the named clip on the active playlist.
        MasterAudio.TriggerPlaylistClip (aClipName);
    }
}
