/*
 * Plays one random clip from clips on request, and ignores calls while a bark is still playing.
 */
using System.Collections.Generic;
using Jalvizo;
using UnityEngine;


public class BarkManager : Singleton<BarkManager>
{
    public AudioSource audio;
    public List<AudioClip> clips;

    public void Bark()
    {
        if (audio.isPlaying) return;
        var index = Random.Range(0, clips.Count);
        audio.clip = clips[index];
        audio.Play();
    }
}
