using System.Runtime.CompilerServices;
using Jalvizo;
using UnityEngine;


public class BackgorundMusicManager : Singleton<BackgorundMusicManager>
{
    public AudioSource audioSource;

    // Counts the fades started; a newer fade ends an older one.
    private int fades;

    public async void Fade(float value, float duration)
    {
        var fade = ++fades;

        // A silent source is started before fading up, so a fade from zero is audible.
        if (audioSource.volume == 0)
        {
            audioSource.Play();
        }

        var startVolume = audioSource.volume;
        // Step size is fixed from the first frame's deltaTime, so the fade speed depends on that
        // frame's length rather than on elapsed time.
        var step = (startVolume - value) * Time.deltaTime * duration;
        while (fade == fades && (((value < startVolume) && (audioSource.volume > value)) || ((value >= startVolume) && (audioSource.volume < value))))
        {
            audioSource.volume = audioSource.volume - step;
            await Awaiters.NextFrame;
        }

        // Playback stops only when the target is exactly zero, so lower but nonzero volumes keep
        // the track running, and not once a newer fade has taken over.
        if (value == 0 && fade == fades)
        {
            audioSource.Stop();
        }


    }
}
