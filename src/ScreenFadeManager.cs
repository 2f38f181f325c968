/*
 * Moves a black overlay's alpha from initAlpha toward targetAlpha at a fixed rate per second, each
 * frame. SetTargetAlpha lets callers await a fade; active tells others, such as the title screen,
 * that one is running.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFadeManager : Jalvizo.Singleton<ScreenFadeManager>
{
    public Image fadeOverlay;
    public float initAlpha;
    public float fadeSpeed = 1f;
    public float slowStartFadeSpeed = 0.2f;
    public float slowStartTreshold = 0.5f;
    public bool active = true;
    public bool slowStart = false;

    private float targetAlpha;

    private float CurrAlpha => fadeOverlay.color.a;

    void Start()
    {
        fadeOverlay.gameObject.SetActive(true);
        fadeOverlay.color = new Color(0f, 0f, 0f, initAlpha);
        targetAlpha = 0f;
    }

    void Update()
    {
        float targetFadeSpeed = fadeSpeed;
        // Far from the target, slowStart uses the slower speed so the fade begins gently.
        if (slowStart && Mathf.Abs(targetAlpha - CurrAlpha) >= slowStartTreshold)
        {
            targetFadeSpeed = slowStartFadeSpeed;
        }

        // Overshoot is clamped: fading from 1 to 0 at speed 1 takes about a second and ends once
        // alpha dips below 0, which clamps to 0.
        if (Mathf.Clamp01(CurrAlpha) != targetAlpha)
        {
            fadeOverlay.color = new Color(0f, 0f, 0f, CurrAlpha + ((targetAlpha - CurrAlpha <= 0f) ? -1 : 1) * Time.deltaTime * targetFadeSpeed);
            active = true;
        }
        else
        {
            active = false;
        }
    }

    public async Task SetTargetAlpha(float value)
    {
        targetAlpha = value;

        await Awaiters.Until(() => Mathf.Clamp01(CurrAlpha) == targetAlpha);
    }
}
