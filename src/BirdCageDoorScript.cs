/*
 * Unlocks the bird cage when an object tagged Screwdriver enters this trigger. The upper lock
 * piece is hidden, the lower piece and the door start moving under physics, and the door and eggs
 * become grabbable. The pick is then recorded in QuestManager.birdCagePicked, which its hint list
 * reads.
 */
using UnityEngine;
using Jalvizo;

public class BirdCageDoorScript : MonoBehaviour
{
    public bool                 unlocked;
    public GameObject           lockTop;
    public Rigidbody            lockBottom;
    public Rigidbody            door;
    public Grabbable            doorGrabbable;
    public Grabbable            eggs;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Screwdriver")
        {
            unlocked            = true;
            lockTop.SetActive(false);
            lockBottom.isKinematic  = false;
            door.isKinematic        = false;
            doorGrabbable.active    = true;
            eggs.active             = true;

            Singleton<SFXManager>.Instance.lockpick.Play();
            Singleton<QuestManager>.Instance.birdCagePicked = true;

            Singleton<ResponseManager>.Instance.ShowResponse("Just a little push here.. DON'T SNAP! There, eeeasy.. The bird really should think about upgrading the lock..", ResponseCharacter.Dog, true);
        }
    }
}
