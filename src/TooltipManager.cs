/*
 * Shows a tooltip that follows the mouse for as long as some script calls SetText every frame.
 * LateUpdate hides the tooltip, and the border, when no call came that frame, then clears both
 * flags for the next frame.
 */
using TMPro;
using UnityEngine;

public class TooltipManager : Jalvizo.Singleton<TooltipManager>
{
    public RectTransform tooltip;
    public TMP_Text label;
    public GameObject border;
    public Canvas canvas;

    public bool textUpdated;
    public bool borderUpdated;

    private void Start()
    {
        tooltip.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (tooltip.gameObject.activeSelf)
        {
            FollowMouse();
        }
    }

    private void LateUpdate()
    {
        if (!textUpdated)
        {
            tooltip.gameObject.SetActive(false);
        }

        if (borderUpdated)
        {
            border.gameObject.SetActive(true);
        }
        else
        {
            border.gameObject.SetActive(false);
        }

        textUpdated = false;
        borderUpdated = false;
    }

    public void SetText(string text, bool border = false)
    {
        if (text == null)
        {
            tooltip.gameObject.SetActive(false);
            return;
        }
        tooltip.gameObject.SetActive(true);
        label.text = text;
        textUpdated = true;
        if (border)
        {
            borderUpdated = true;
        }
    }

    private void FollowMouse()
    {
        // Dividing by the canvas scale turns screen pixels into canvas units: scale 2 and mouse at
        // (800, 400) give (400, 200).
        tooltip.anchoredPosition = Input.mousePosition / canvas.scaleFactor;
    }
}
