/*
 * Copies the target's world position and rotation every frame, but not its scale.
 */
using UnityEngine;

public class MimicTransform : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        transform.position = target.position;
        transform.eulerAngles = target.eulerAngles;
    }
}
