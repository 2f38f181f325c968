/*
 * Shows the dog's hint about hiding the bedroom trash whenever the player enters or leaves this
 * trigger, at most once per hintCooldown seconds. It switches its own object off for good once
 * QuestManager raises TutorialFinished.
 */
using System;
using UnityEngine;
using Jalvizo;

public class BedroomHints : MonoBehaviour
{
    /// <summary>
    /// Starts at DateTime's default value, so the first check in ShowHint always passes the
    /// cooldown.
    /// </summary>
    private DateTime lastHint;
    public float hintCooldown;

    private void Start()
    {
        Singleton<QuestManager>.Instance.TutorialFinished += OnTutorialFinished;
    }

    private void OnTutorialFinished()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject == Singleton<Config>.Instance.player)
        {
            ShowHint();
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject == Singleton<Config>.Instance.player)
        {
            ShowHint();
        }
    }

    private void ShowHint()
    {
        if ((DateTime.Now - lastHint).TotalSeconds < hintCooldown)
        {
            return;
        }

        Singleton<ResponseManager>.Instance.ShowResponse("I should pick up all of the trash in the bedroom and put it somewhere out of sight..", ResponseCharacter.Dog, true);
        lastHint = DateTime.Now;
    }
}
