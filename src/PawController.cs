/*
 * Drives the paw in the paw-camera view. Each frame the paw rigidbody is pushed toward the point
 * under the mouse at the current depth and clamped into PawCam's bounds. The nearest active
 * Grabbable in range is outlined, and a left click either grabs it with a FixedJoint or releases
 * what is held. The joint is the only record of the held object; grabbing also sets
 * InventoryManager.heldItem.
 */
using System.Linq;
using UnityEngine;
using Jalvizo;

public class PawController : Singleton<PawController>
{
    private float Distance => pawRigidbody.transform.localPosition.z;
    /// <summary>
    /// Depth in front of the paw camera at which the mouse point is projected; 1.5 until the right
    /// mouse button is used.
    /// </summary>
    private float currDistance = 1.5f;
    public Rigidbody pawRigidbody;
    public Collider pawCollider;
    public Camera pawCamera;

    public float snapRadius;
    public FixedJoint fixedJoint;

    private void Update()
    {
        FollowMouse();

        // Reads PawCam.config, so it depends on a session begun by PawCam.Begin.
        if (Input.GetMouseButtonDown(1) && !Singleton<Config>.Instance.mouseClickBlocked)
        {
            currDistance = Singleton<PawCam>.Instance.config.farDistance;
        }

        if (Input.GetMouseButtonUp(1))
        {
            currDistance = Singleton<PawCam>.Instance.config.closeDistance;
        }

        var pawCollider = GetClosestGrabbable();

        if (Input.GetMouseButtonDown(0) && !Singleton<Config>.Instance.mouseClickBlocked)
        {
            // One click grabs when nothing is held and the next click releases, whether or not
            // anything is in range.
            if (fixedJoint == null)
            {
                if (pawCollider != null)
                {
                    Snap(pawCollider);
                }
            }
            else
            {
                Unsnap();
            }
        }
    }

    private Collider GetClosestGrabbable()
    {
        var nearby = Physics.OverlapSphere(pawRigidbody.transform.position, snapRadius, LayerMask.GetMask("Grabbable"));

        // The overlap nearest the paw is used. Each Grabbable layer object must have a Grabbable
        // component.
        if (nearby != null && nearby.Length > 0)
        {
            // Sorted by the distance between transform positions, not collider surfaces.
            var closest         = nearby.OrderBy(x => Vector3.Distance(x.transform.position, pawRigidbody.transform.position)).First();
            var grabbable       = closest.GetComponent<Grabbable>();

            // If the nearest one is inactive, null is returned even when a farther active one is
            // in range.
            if (!grabbable.active)
            {
                return null;
            }

            if (grabbable.canOutline && !grabbable.isHandle)
            {
                grabbable.outlineActive = true;
            }

            return closest;
        }

        return null;
    }

    private void Snap(Collider collider)
    {
        var grabbable               = collider.GetComponent<Grabbable>();
        var item                    = collider.GetComponent<Item>();

        Singleton<SFXManager>.Instance.pawGrab.Play();
        TryCreateFixedJoint();
        // The joint binds grabbable.target, not necessarily the body of the touched collider.
        fixedJoint.connectedBody    = grabbable.target;

        if (grabbable.disablesPawCollisions)
        {
            // As a trigger the paw no longer pushes the held object; Unsnap turns collisions back
            // on.
            pawCollider.isTrigger = true;
        }

        if (item?.tag == "Glass" && !Singleton<QuestManager>.Instance.waterGained)
        {
            Singleton<ResponseManager>.Instance.ShowResponse("This'll work for the lemonade..", ResponseCharacter.Dog, true);
        }

        if (grabbable.isLemon)
        {
            collider.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            if (!Singleton<QuestManager>.Instance.lemonsGained)
            {
                Singleton<ResponseManager>.Instance.ShowResponse("I know what to do when life gives you lemons.. but what about \"lemons\"?", ResponseCharacter.Dog, true);
            }
        }

        if (item != null)
        {
            Singleton<InventoryManager>.Instance.heldItem = item;
        }

        // Objects with their own response category use it; all others fall back to the generic
        // GrabItem category.
        if (grabbable.useResponse)
        {
            Singleton<ResponseManager>.Instance.TriggerResponse(null, ResponseCharacter.Dog, false, grabbable.responseCategory);
        }
        else
        {
            Singleton<ResponseManager>.Instance.TriggerResponse(0.1f, ResponseCharacter.Dog, false, ResponseCategoryType.GrabItem);
        }
    }

    /// <summary>
    /// Attaches an Item to the paw without a click, placing it 0.5 units ahead of and 0.25 below
    /// the paw. It moves the item onto the Grabbable layer so overlap checks find it and links it
    /// to the current session's interactable.
    /// </summary>
    public void SnapItem(Item item)
    {
        item.gameObject.layer = LayerMask.NameToLayer("Grabbable");
        TryCreateFixedJoint();
        item.transform.position = pawRigidbody.transform.position + pawRigidbody.transform.forward * 0.5f - Vector3.up * 0.25f;
        fixedJoint.connectedBody = item.GetComponent<Rigidbody>();
        fixedJoint.connectedBody.isKinematic = false;
        item.grabbable.interactable = Singleton<PawCam>.Instance.interactable;
    }

    public void Unsnap()
    {
        // Expects a joint to exist; Update calls this only when fixedJoint is set.
        if (fixedJoint.connectedBody.GetComponent<Item>() != null)
        {
            Singleton<InventoryManager>.Instance.heldItem = null;
        }

        // A lemon may spin again once let go.
        if (fixedJoint.connectedBody.GetComponent<Grabbable>()?.isLemon == true)
        {
            fixedJoint.connectedBody.constraints = RigidbodyConstraints.None;
        }

        Destroy(fixedJoint);
        pawCollider.isTrigger = false;
    }

    private void TryCreateFixedJoint()
    {
        if (fixedJoint != null)
        {
            return;
        }

        fixedJoint = pawRigidbody.gameObject.AddComponent<FixedJoint>();
        // Scales the held body's mass 100 times as the joint solver sees it.
        fixedJoint.connectedMassScale = 100;
    }

    private void FollowMouse()
    {
        // The z of a screen point is the depth from the camera, so ScreenToWorldPoint returns the
        // spot under the cursor currDistance units away.
        var mousePos                = Input.mousePosition + Vector3.forward * currDistance;
        var pawMovement             = pawCamera.ScreenToWorldPoint(mousePos) - pawRigidbody.transform.position;

        // The velocity is proportional to the remaining offset: at 2 units away the paw moves at 3
        // units per second, slowing as it nears the cursor.
        pawRigidbody.velocity       = pawMovement * 1.5f;
        Singleton<PawCam>.Instance.ClampObjectInBounds(pawRigidbody.transform, 1f);

        // update rotation of container
        int rot                     = Mathf.Abs(Mathf.FloorToInt(pawCamera.transform.eulerAngles.y / 90f));
        var camToPaw                = pawRigidbody.transform.position - pawCamera.transform.position;

        // Yaw is bucketed by quarter turns: 135 degrees gives rot 1, which halves the z part of
        // the offset; 200 gives rot 2, which halves x.
        float divisorH = rot == 0 || rot == 2 ? 2 : 1;
        float divisorV = rot == 1 || rot == 3 ? 2 : 1;

        camToPaw = new Vector3(camToPaw.x / divisorH, 0, camToPaw.z / divisorV);

        transform.rotation = Quaternion.LookRotation(camToPaw);
    }
}
