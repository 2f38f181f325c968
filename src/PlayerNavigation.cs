/*
 * Walks the dog to a clicked point while the paw camera is off. A click raycasts onto ground or
 * interactables, builds a NavMesh path and queues its corners. Each frame the dog steers toward
 * the current corner and takes the next one once it is within the stopping distance. At the last
 * corner it snaps in place, stops walking and uses the clicked Interactable if that is still
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Jalvizo;

public class PlayerNavigation : MonoBehaviour
{
    public PlayerAnimationController animationController;
    public NavMeshAgent navMeshAgent;

    public float endStoppingDistance    = 0.05f;
    public float throughStoppingDistance = 0.5f;
    public float movementSpeed          = 3f;
    public float rotSpeed;

    /// <summary>
    /// Intermediate corners need only be within 0.5 units, the final one within 0.05, so the dog
    /// ends almost exactly on the target.
    /// </summary>
    private float CurrentStoppingDistance => waypoints.Count == 0 ? endStoppingDistance : throughStoppingDistance;

    private Vector3? currentTarget = null;
    private Queue<Vector3> waypoints = new Queue<Vector3>();

    /// <summary>
    /// Replaced or cleared by each click that hits something, and used once on arrival.
    /// </summary>
    private Interactable selectedInteractable;

    private void Update()
    {
        if (Singleton<PawCam>.Instance.IsActive)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && !Singleton<Config>.Instance.mouseClickBlocked)
        {
            var mousePos = GetMousePosition();

            if (mousePos != null)
            {
                waypoints               = GetPath(mousePos.Value);
                // Clearing the old target makes the next block dequeue the new path's first corner
                // at once.
                currentTarget           = null;

                // Walks only when a path was found.
                animationController.ToggleWalking(waypoints.Count != 0);
            }
        }

        float? distance = GetDistanceToCurrentTarget();

        if (!currentTarget.HasValue || distance != null && distance <= CurrentStoppingDistance)
        {
            if (waypoints.Count != 0)
            {
                currentTarget       = waypoints.Dequeue();
            }
            else
            {
                if (currentTarget.HasValue)
                {
                    // Snapping onto the corner removes the leftover gap allowed by the stopping
                    // distance.
                    transform.position      = currentTarget.Value;
                    currentTarget           = null;
                    animationController.ToggleWalking(false);

                    if (selectedInteractable != null && selectedInteractable.active)
                    {
                        selectedInteractable.Interact();
                        selectedInteractable = null;
                    }
                }
            }
        }

        if (distance != null && distance > CurrentStoppingDistance)
        {
            Move(distance.Value);
        }
    }

    private void Move(float distance)
    {
        float currentTargetAngle    = Vector3.Angle(transform.forward, currentTarget.Value - transform.position);
        float? nextTargetAngle      = null;

        if (waypoints.Count != 0)
        {
            nextTargetAngle = Vector3.Angle(transform.forward, waypoints.Peek() - transform.position);
        }

        var targetDir               = currentTarget.Value - transform.position;
        targetDir.y                 = 0;
        var targetRot               = Quaternion.LookRotation(targetDir);

        // Later checks override earlier ones: sharper turns turn faster, and nearing a corner
        // decides last.
        rotSpeed = 1;

        if (currentTargetAngle > 30)
        {
            rotSpeed = 2;
        }

        if (currentTargetAngle > 50)
        {
            rotSpeed = 10;
        }

        // Near a corner, a missing or sharp next turn sets 5 even over an earlier 10: at 1.5 units
        // with the next corner 70 degrees off, rotSpeed ends at 5.
        if (distance < 2)
        {
            if (nextTargetAngle == null || nextTargetAngle > 60)
            {
                rotSpeed = 5;
            }
        }

        if (waypoints.Count == 0 && distance < 1)
        {
            rotSpeed = 20;
        }

        // Slerp covers rotSpeed * deltaTime of the remaining turn each frame, about 8% for 5 at 60
        // fps.
        transform.rotation          = Quaternion.Slerp(transform.rotation, targetRot, rotSpeed * Time.deltaTime);
        float speedOffset           = currentTargetAngle > 30 ? 0.8f : 1;

        // Motion follows the current facing, not a straight line to the corner, so the dog curves
        // into turns and slows to 80% while more than 30 degrees off.
        transform.Translate(Vector3.forward * movementSpeed * speedOffset * Time.deltaTime);
    }

    private Vector3? GetMousePosition()
    {
        var ray                             = Camera.main.ScreenPointToRay(Input.mousePosition);

        // A miss within 100 units returns null and the click is ignored, keeping the previous path
        // and selection.
        if (Physics.Raycast(ray, out var hit, 100, LayerMask.GetMask("Ground", "Interactable")))
        {
            var interactable                = hit.transform.GetComponent<Interactable>();

            if (interactable != null)
            {
                selectedInteractable        = interactable;

                // A PivotObject, if set, is the spot to walk to instead of the interactable's own
                // position.
                if (interactable.PivotObject != null)
                {
                    return interactable.PivotObject.transform.position;
                }

                return interactable.transform.position;
            }
            else
            {
                selectedInteractable        = null;
                return hit.point;
            }
        }

        return null;
    }

    private Queue<Vector3> GetPath(Vector3 position)
    {
        // Snaps the clicked point onto the NavMesh within 10 units, across all areas.
        NavMesh.SamplePosition(position, out var hit, 10f, -1);

        var finalPosition               = hit.position;
        var path                        = new NavMeshPath();

        // dirty hack to make paths smoother so you don't run through every single collider edge in the universe
        var agentRadius                 = navMeshAgent.radius;
        navMeshAgent.radius             = 2f;
        navMeshAgent.CalculatePath(finalPosition, path);
        navMeshAgent.radius             = agentRadius;

        // The first corner is the agent's own position, so it is passed on the next frame; with no
        // corners the dog stays idle.
        return new Queue<Vector3>(path.corners);
    }

    private float? GetDistanceToCurrentTarget()
    {
        if (currentTarget != null)
        {
            return Vector3.Distance(transform.position, currentTarget.Value);
        }

        return null;
    }
}
