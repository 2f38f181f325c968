// A plain stand-in for the Quick Outline component, written for these scripts; it is not the real
// package. Nothing is drawn: the settings are only held.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public enum Mode
    {
        OutlineVisible,
    }

    public Mode OutlineMode { get; set; }
    public Color OutlineColor { get; set; }
    public float OutlineWidth { get; set; }
}
