/*
 * Caps the drawer's local x at maxX after each frame's Update, and values below maxX pass
 * unchanged.
 */
using UnityEngine;
using Jalvizo;
using System.Runtime.CompilerServices;

public class DrawerController : MonoBehaviour
{
    public float maxX;

    void LateUpdate()
    {
        transform.localPosition = new Vector3(
            Mathf.Min(maxX, transform.localPosition.x),
            transform.localPosition.y,
            transform.localPosition.z
        );
    }
}
