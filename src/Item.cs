/*
 * Name, sprite and use flags for a pickable object, with its Rigidbody and Grabbable looked up
 * once in Awake.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public string itemName;
    public Sprite sprite;

    [HideInInspector]
    public Rigidbody rigidbody;
    [HideInInspector]
    public Grabbable grabbable;
    [HideInInspector]
    public Interactable interactable;

    public bool isTutorialItem;
    public bool allowInOverworld;

    public bool allowInPawCam = true;

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        grabbable = GetComponent<Grabbable>();
    }
}
