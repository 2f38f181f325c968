/*
 * Shows a quit button only after the screen fade is no longer active, tints it while hovered, and
 * quits the application on a left click over it.
 */
using System.Runtime.CompilerServices;
using Jalvizo;
using UnityEngine;

public class IntroExitButtonController : MonoBehaviour
{


    void Update()
    {
        // The colour is rewritten every frame, and Application.Quit has no effect when running in
        // the editor.
        if (mouse_over)
        {
            renderera.material.color = highlightColor;
            if (Input.GetMouseButtonDown(0))
            {
                Application.Quit();
            }
        }
        else
        {
            renderera.material.color = initColor;
        }
    }

    private bool mouse_over = false;
    public GameObject buttonObject;
    public Renderer renderera;
    public Color highlightColor;
    public Color initColor;

    void OnMouseEnter()
    {
        mouse_over = true;
    }
    void OnMouseExit()
    {

        mouse_over = false;
    }

    async void Start()
    {
        buttonObject.SetActive(false);
        await Awaiters.Until(() => !Singleton<ScreenFadeManager>.Instance.active);
        buttonObject.SetActive(true);
    }


}
