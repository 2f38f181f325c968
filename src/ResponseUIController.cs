/*
 * Shows response text typewriter-style: SetText starts a repeating UpdateText that reveals one
 * more character every textSpeed seconds, and once the text is complete Hide runs after
 * lingerTime. ResponseManager checks the active flag to block or queue responses.
 */
using TMPro;
using UnityEngine;


public class ResponseUIController : MonoBehaviour
{
    public GameObject rootObject;
    public TMP_Text textUI;
    public TMP_Text characterUI;
    public float textSpeed;
    public float lingerTime;

    private string desiredText;

    public bool active = false;

    private void Start()
    {
        Hide();
    }

    public void SetText(string text, ResponseCharacter character = ResponseCharacter.Dog)
    {
        desiredText = text;
        characterUI.text = character.ToString();
        textUI.text = string.Empty;
        rootObject.SetActive(true);
        active = true;
        // Cancelling a pending Hide keeps the new text from being cut off by the previous text's
        // linger timer; the IsInvoking check avoids a second repeating reveal.
        CancelInvoke(nameof(Hide));
        if (!IsInvoking(nameof(UpdateText)))
        {
            InvokeRepeating(nameof(UpdateText), 0f, textSpeed);
        }
    }

    private void UpdateText()
    {
        if (desiredText == null)
        {
            return;
        }
        textUI.text = desiredText.Substring(0, Mathf.Min(textUI.text.Length + 1, desiredText.Length));
        if (textUI.text == desiredText)
        {
            CancelInvoke(nameof(UpdateText));
            Invoke(nameof(Hide), lingerTime);
        }
    }

    public void Hide()
    {
        rootObject.SetActive(false);
        active = false;
        desiredText = null;
    }
}
