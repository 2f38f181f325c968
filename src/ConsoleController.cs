/*
 * Lets the paw toggle a mad-science effect at a console, trading the background music for the
 * effect's own audio. Start records the music volume, and both toggling off and closing the paw
 * camera fade back to it over one second.
 */
using Jalvizo;
using UnityEngine;

public class ConsoleController : MonoBehaviour
{
    public Transform paw;
    public GameObject madScience;
    public AudioSource madScienceAudio;

    private float volume;

    private void Start()
    {
        volume = Singleton<BackgorundMusicManager>.Instance.audioSource.volume;
        madScience.SetActive(false);
        Singleton<PawCam>.Instance.ActiveChanged += OnPawCamActiveChanged;
    }

    void OnPawCamActiveChanged(bool value)
    {
        if (!value)
        {
            madScience.SetActive(false);
            Singleton<BackgorundMusicManager>.Instance.Fade(volume, 1);
        }

    }

    private void OnTriggerEnter(Collider collision)
    {

        if (collision.transform == paw)
        {
            if (!madScience.activeSelf)
            {
                Singleton<BackgorundMusicManager>.Instance.Fade(0, 1);
            }
            else
            {
                Singleton<BackgorundMusicManager>.Instance.Fade(volume, 1);
            }
            // Each paw contact flips the effect and restarts madScienceAudio after half a second,
            // whether the effect turned on or off.
            madScience.gameObject.SetActive(!madScience.activeSelf);

            madScienceAudio.Stop();
            madScienceAudio.PlayDelayed(0.5f);
        }
    }
}
