/*
 * Fires the dog's walk triggers and, while it is idle, rolls for a special idle. The first roll
 * comes 8 seconds after Start or after stopping, then one every 2 to 4 seconds until walking
 * cancels the pending call.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    public Animator animator;
    public float specialIdleChance = 0.2f;

    private bool isWalking;

    private void Start()
    {
        InitSpecialIdles();
    }

    public void ToggleWalking(bool value)
    {
        // Repeated calls with the same value return early, so idle rolls are never scheduled
        // twice.
        if (value == isWalking)
        {
            return;
        }

        if (value)
        {
            animator.SetTrigger("StartWalk");
            CancelInvoke("TryPlaySpecialIdle");
        }
        else
        {
            animator.SetTrigger("StopWalk");
            InitSpecialIdles();
        }

        isWalking = value;
    }

    private void InitSpecialIdles()
    {
        Invoke("TryPlaySpecialIdle", 8);
    }

    private void TryPlaySpecialIdle()
    {
        var random = Random.Range(0f, 1f);

        if (random <= specialIdleChance)
        {
            // With the default 0.2, a roll of 0.07 plays IdleShake and 0.15 plays IdleStomp, each
            // with about a 10% chance.
            if (random <= specialIdleChance / 2)
            {
                animator.SetTrigger("IdleShake");
            }
            else
            {
                animator.SetTrigger("IdleStomp");
            }
        }

        Invoke("TryPlaySpecialIdle", Random.Range(2f, 4f));
    }
}
