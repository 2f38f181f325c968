/*
 * Waits duration seconds on the logo, then fades to black at speed 5 and loads the Intro scene.
 */
using Jalvizo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoManager : MonoBehaviour
{
    public float duration;

    void Start()
    {
        // Invoke finds the method by its name string, so renaming StartIntro breaks this call.
        Invoke("StartIntro", duration);
    }

    async void StartIntro()
    {
        Singleton<ScreenFadeManager>.Instance.slowStart = false;
        Singleton<ScreenFadeManager>.Instance.fadeSpeed = 5f;
        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(1f);
        SceneManager.LoadScene("Intro");
    }
}
