// Stand-in for the MasterAudio sound package: only the members this game's scripts call. Not the real package.
// There is no sound device: each call writes what it would play to the log.
using UnityEngine;
using DarkTonic.MasterAudio;

public class MasterAudio : MonoBehaviour
{
    public static PlaySoundResult PlaySound(string group)
    {
        return PlaySound(group, 1f, 1f);
    }

    public static PlaySoundResult PlaySound(string group, float volume)
    {
        return PlaySound(group, volume, 1f);
    }

    public static PlaySoundResult PlaySound(string group, float volume, float pitch)
    {
        Debug.Log("MasterAudio: play " + group + " volume " + volume + " pitch " + pitch);
        PlaySoundResult result = new PlaySoundResult();
        result.ActingVariation = new SoundGroupVariation(group);
        return result;
    }

    public static void TriggerPlaylistClip(string name)
    {
        Debug.Log("MasterAudio: playlist " + name);
    }
}

namespace DarkTonic.MasterAudio
{
    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation;
    }

    // The sound that a PlaySound call started.
    public class SoundGroupVariation
    {
        public string group;

        public SoundGroupVariation(string group)
        {
            this.group = group;
        }

        public void FadeOutNow(float fadeTime)
        {
            Debug.Log("MasterAudio: fade out " + group + " over " + fadeTime + "s");
        }
    }
}
