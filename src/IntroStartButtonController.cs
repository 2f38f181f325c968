/*
 * A clickable 3D start button that stays hidden until the ScreenFadeManager reports its fade
 * inactive. It tints its material while the mouse is over it, and a click starts the intro
 * dialogue once.
 */
using System;
using Jalvizo;
using UnityEngine;

public class IntroStartButtonController : MonoBehaviour
{
    bool mouse_over;
    public GameObject buttonObject;

    public Renderer renderera;

    public Color highlightColor;
    public Color initColor;

    async void Start()
    {
        buttonObject.SetActive(false);
        await Awaiters.Until(() => !Singleton<ScreenFadeManager>.Instance.active);
        buttonObject.SetActive(true);
    }

    void Update()
    {
        if(mouse_over)
        {
            GetComponent<Renderer>().material.color = highlightColor;

            // Only the first click starts the intro; the button stops answering after it.
            if (Input.GetMouseButtonDown(0))
            {
                Singleton<IntroManager>.Instance.StartIntroDialogue();
                // Turning off the component halts Update, so the material keeps the highlight
                // color it had at the click.
                enabled = false;
            }
        }
        else
        {
            GetComponent<Renderer>().material.color = initColor;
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
