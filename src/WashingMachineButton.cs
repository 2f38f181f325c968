using UnityEngine;

public class WashingMachineButton : MonoBehaviour
{
    public Grabbable handle;
    public Rigidbody door;
    public WashingMachineQuestScript washQuestScript;
    public bool washed = false;

    private void OnTriggerEnter(Collider collider)
    {
        // Needs a paw, the door within 5 degrees of closed about its hinge axis x (either side of
        // 0) and every ingredient inside.
        if (!washed && collider.tag == "Paw" && (door.transform.localEulerAngles.x <= 5f || door.transform.localEulerAngles.x >= 355f) && washQuestScript.WashReady)
        {
            StartWash();
        }
    }
    public async void StartWash()
    {
        // Set before awaiting so further paw touches during the three-second cycle are ignored.
        washed = true;
        handle.active = false;
        door.isKinematic = true;

        await Awaiters.Seconds(3f);
        
        Jalvizo.Singleton<SFXManager>.Instance.ding.Play();
        handle.active = true;
        
        door.isKinematic = false;
        washQuestScript.WashComplete();
    }
}
