/*
 * Starts baking when a Paw touches the oven button while the door is shut and OvenQuestScript
 * reports the dough bowl inside. During the Awaiters.Seconds(3) wait the handle is disabled and
 * the door is held kinematic. Then a ding plays and CookComplete swaps in the cake.
 */
using UnityEngine;
using Jalvizo;

public class OvenButtonScript : MonoBehaviour
{
    public Grabbable            handle;
    public Rigidbody            door;
    public OvenQuestScript      ovenQuestScript;

    public bool cooked = false;

    private void OnTriggerEnter(Collider collider)
    {
        if (!cooked && collider.tag == "Paw")
        {
            // localEulerAngles.x wraps into [0, 360), so shut means within 5 degrees of 0 on
            // either side: 3 or 357 pass, 20 does not.
            if (door.transform.localEulerAngles.x <= 5 || door.transform.localEulerAngles.x >= 355)
            {
                if (ovenQuestScript.bowl)
                {
                    StartCook();
                }
            }
        }
    }

    public async void StartCook()
    {
        Singleton<ResponseManager>.Instance.ShowResponse("Now just a bit of patience and we done!", ResponseCharacter.Dog, true);
        // Set before the await so any later press is ignored; nothing here resets it.
        cooked = true;
        handle.active = false;
        door.isKinematic = true;
        await Awaiters.Seconds(3);
        Singleton<SFXManager>.Instance.ding.Play();
        handle.active = true;
        door.isKinematic = false;
        ovenQuestScript.CookComplete();
    }
}
