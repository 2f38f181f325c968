/*
 * Runs the ending: StartOutro fades to black, then swaps walls, cameras and music and hides the
 * player and inventory. It fades back in and shows each outro line, waiting for the
 * ResponseManager to go inactive before the next. Finally it returns to the Intro scene with a
 * slow fade. In the editor, M starts the outro, and N sets skipped so the loop stops after the
 * current line.
 */
using Jalvizo;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OutroManager : Singleton<OutroManager>
{
    public bool active = false;

    public Camera main;
    public Camera outro;

    public GameObject pawCam;
    public GameObject walls;
    public GameObject walls2;
    public GameObject player;

    public IntroLine[] outroLines;

    bool skipped = false;

    public AudioSource audioSource;

    public GameObject inventory;
    public GameObject invIcon;

    public AudioClip outroMusic;
    public float baseVolume;

    void Start()
    {
        baseVolume = Singleton<BackgorundMusicManager>.Instance.audioSource.volume;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M) && Application.isEditor)
        {
            StartOutro();
        }
        if (Input.GetKeyDown(KeyCode.N) && Application.isEditor)
        {
            skipped = true;
        }
    }

    async public void StartOutro()
    {
        // Set before any await, so the public flag reads true for the whole sequence, fades
        // included.
        active = true;
        
        Singleton<BackgorundMusicManager>.Instance.Fade(0f, 1f);
        Singleton<ScreenFadeManager>.Instance.fadeSpeed = 1f;
        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(1f);

        pawCam.SetActive(false);
        walls.SetActive(false);
        walls2.SetActive(true);

        await Awaiters.Seconds(0.5f);

        // Unlike the intro, the new clip is started with Play before fading up to the baseVolume
        // read in Start.
        Singleton<BackgorundMusicManager>.Instance.audioSource.clip = outroMusic;
        Singleton<BackgorundMusicManager>.Instance.audioSource.Play();
        Singleton<BackgorundMusicManager>.Instance.Fade(baseVolume, 1f);


        main.gameObject.SetActive(false);
        outro.gameObject.SetActive(true);

        player.SetActive(false);
        inventory.SetActive(false);
        invIcon.SetActive(false);

        // Clears any response still showing from gameplay before the outro lines begin.
        Singleton<ResponseManager>.Instance.Clear();

        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(0f);

        await Awaiters.Seconds(1);

        for (int i = 0; i < outroLines.Length; i++)
        {
            Singleton<ResponseManager>.Instance.ShowResponse(outroLines[i].text, outroLines[i].character, false);

            if (outroLines[i].audioClip != null)
            {
                audioSource.clip = outroLines[i].audioClip;
                audioSource.Play();
            }

            await Awaiters.Until(() => !Singleton<ResponseManager>.Instance.Active);

            if (skipped) break;
        }

        BackToMainMenu();
    }

    async public void BackToMainMenu()
    {
        Singleton<BackgorundMusicManager>.Instance.Fade(0f, 0.2f);
        // Uses the lowest fadeSpeed in these scenes, 0.15, against 1 to 5 elsewhere.
        Singleton<ScreenFadeManager>.Instance.slowStart = true;
        Singleton<ScreenFadeManager>.Instance.fadeSpeed = 0.15f;
        await Singleton<ScreenFadeManager>.Instance.SetTargetAlpha(1f);
        SceneManager.LoadScene("Intro");
    }
}
