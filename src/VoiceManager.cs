/*
 * Plays a random voice clip, doing nothing while one still plays; clips must not be empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoiceManager : Jalvizo.Singleton<VoiceManager>
{
    public AudioSource audio;
    public List<AudioClip> clips;

    public void Talk()
    {
        if (audio.isPlaying)
        {
            return;
        }
        var clipIndex = Random.Range(0, clips.Count);
        audio.clip = clips[clipIndex];
        audio.Play();
    }
}
