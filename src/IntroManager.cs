/*
 * Runs the intro scene: StartIntroDialogue fades to black, hides the menu, switches the background
 * music to introMusic, fades back in, then shows each IntroLine through the ResponseManager in
 * turn. StartGame then fades out and loads the Game scene. Update and the line loop share the
 * started flag, so Space only clears a response once the dialogue has begun. The loop moves to the
 * next line only when ResponseManager reports Active as false.
 */
using System;
using Jalvizo;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class IntroLine
{
    public string text;
    public AudioClip audioClip;
    public ResponseCharacter character;

    public IntroLine(string text)
    {
        this.text = text;
    }
}

public class IntroManager : Singleton<IntroManager>
{
    public IntroLine[] introLines;
    public AudioSource titleSound;

    bool started = false;
    bool skipped = false;
    public GameObject buttons;
    public GameObject title;

    /// <summary>
    /// Captured in Start before any fade, so the music can return to the same level after
    /// StartIntroDialogue fades it to zero.
    /// </summary>
    public float baseVolume;
    public AudioClip introMusic;

    void Start()
    {
        titleSound.PlayDelayed(2.3f);
        baseVolume = Singleton<BackgorundMusicManager>.Instance.audioSource.volume;
    }

    void Update()
    {
        if (started && Input.GetKeyDown(KeyCode.Space))
        {
            Singleton<ResponseManager>.Instance.Clear();
        }
    }

    async public void StartIntroDialogue()
    {
        Singleton<ScreenFadeManager>.Instance.slowStart = false;
        Singleton<ScreenFadeManager>.Instance.fadeSpeed = 1f;
        Singleton<BackgorundMusicManager>.Instance.Fade(0, 1f);
        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(1f);
        buttons.SetActive(false);
        title.SetActive(false);
        await Awaiters.Seconds(0.5f);
        Singleton<BackgorundMusicManager>.Instance.audioSource.clip = introMusic;
        Singleton<BackgorundMusicManager>.Instance.Fade(baseVolume, 1f);
        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(0f);
        started = true;
        await Awaiters.Seconds(1);

        for (int i = 0; i < introLines.Length; i++)
        {
            Singleton<ResponseManager>.Instance.ShowResponse(introLines[i].text, introLines[i].character, false);

            // titleSound, which plays the title sting from Start, is reused for voice lines; it is
            // stopped before its clip is swapped.
            if (introLines[i].audioClip != null)
            {
                titleSound.Stop();
                titleSound.clip = introLines[i].audioClip;
                titleSound.Play();
            }

            await Awaiters.Until(() => !Singleton<ResponseManager>.Instance.Active);

            if (skipped) break;
        }

        StartGame();
    }

    async public void StartGame()
    {
        Singleton<ScreenFadeManager>.Instance.slowStart = false;
        Singleton<ScreenFadeManager>.Instance.fadeSpeed = 2.5f;
        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(1f);
        SceneManager.LoadScene("Game");
    }
}
