// A plain stand-in for TextMeshPro's text components, written for these scripts; it is not the real
// package. Nothing is drawn: the text is only held.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
