// A plain stand-in for Unity's audio, written for these scripts; it is not the real engine. No
// sound is output: a source only keeps track of what plays and for how long.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float volumeValue = 1f;
        float? startTime;

        public AudioClip clip { get; set; }

        public float volume
        {
            get => volumeValue;
            set => volumeValue = Mathf.Clamp01(value);
        }

        /// <summary>
        /// From the start of the clip until its length has passed.
        /// </summary>
        public bool isPlaying => clip != null && startTime.HasValue && Time.time >= startTime && Time.time < startTime + clip.length;

        public void Play()
        {
            startTime = Time.time;
        }

        public void PlayDelayed(float delay)
        {
            startTime = Time.time + delay;
        }

        public void Stop()
        {
            startTime = null;
        }
    }
}
