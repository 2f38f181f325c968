/*
 * Plays the title sound when this object's collider is clicked, unless the sound is already
 * playing or a screen fade is running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class TitleController : MonoBehaviour
{
    public AudioSource titleSound;
    bool mouse_over = false;

    // Update is called once per frame
    void Update()
    {
        if (mouse_over && Input.GetMouseButtonDown(0) && !titleSound.isPlaying && !Jalvizo.Singleton<ScreenFadeManager>.Instance.active)
        {
            titleSound.Play();
        }
    }
    void OnMouseEnter()
    {
        mouse_over = true;
    }
    void OnMouseExit()
    {
        mouse_over = false;
    }
}
