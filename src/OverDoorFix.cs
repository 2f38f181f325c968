/*
 * Turns the hinge spring on or off by the door's angle about the hinge axis, and sets the
 * Rigidbody's mass from that same angle.
 */
using UnityEngine;

public class OverDoorFix : MonoBehaviour
{
    public HingeJoint HingeJoint;
    public float springTreshold = 10f;
    public bool fixSpring;

    void Update()
    {
        // Scale multiplies each component, so axis (0,1,0) with local angles (0,355,0) gives a
        // magnitude of 355.
        Vector3 localEulerRotation = HingeJoint.axis;
        localEulerRotation.Scale(transform.localEulerAngles);

        if (fixSpring)
        {
            // With springTreshold 10, angles of 5 or 355 turn the spring on, while 350 or 180 turn
            // it off.
            if (localEulerRotation.magnitude >= 0f && localEulerRotation.magnitude < springTreshold || localEulerRotation.magnitude > 360 - springTreshold)
            {
                HingeJoint.useSpring = true;
            }
            else
            {
                HingeJoint.useSpring = false;
            }
        }

        if (localEulerRotation.magnitude > 359.7f)
        {
            GetComponent<Rigidbody>().mass = 100f;
        }
        else
        {
            GetComponent<Rigidbody>().mass = 1;
        }
    }
}
