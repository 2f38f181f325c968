/*
 * Plays the oof sound when a collider tagged Paw enters this object's trigger.
 */
using Jalvizo;
using UnityEngine;

public class OofScript : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Paw")
        {
            Singleton<SFXManager>.Instance.oof.Play();
        }
    }
}
