/*
 * Pins the door's local y and z rotation each frame, leaving x free.
 */
using UnityEngine;

public class WashingMachineDoorFix : MonoBehaviour
{
    void Update()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 90, -90);
    }
}
