/*
 * Drives the main camera. Normally it trails followObject at the offset recorded in Start, and
 * Transition swaps that for an eased move and turn toward given targets. Transition stores
 * nullable targets that Update approaches each frame and clears on arrival; its task finishes only
 * once both are cleared, and Transitioning reports whether either remains. ResetPosition returns
 * to the orthographic follow view, after which Update grows the orthographic size back to its
 * recorded default.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using Jalvizo;


public class CameraController : Singleton<CameraController>
{
    public Camera camera;
    public PlayerController player;
    public Transform followObject;
    public float transitionSpeed;

#pragma warning restore 0649

    /// <summary>
    /// Captured in Start from the camera's starting pose; defaultOffset is the starting world
    /// position, which Update adds to followObject's position.
    /// </summary>
    private Vector3 defaultOffset;
    private Vector3 defaultRotation;
    private float defaultOrthoSize;

    /// <summary>
    /// Null means no pending target for that axis, and Update clears each one when it is reached.
    /// </summary>
    private Vector3? newPosition = null;
    private Vector3? newRotation = null;
    public bool Transitioning
    {
        get
        {
            return newPosition != null || newRotation != null;
        }
    }

    private void Start()
    {
        defaultOffset = transform.position;
        defaultRotation = transform.eulerAngles;
        defaultOrthoSize = camera.orthographicSize;
    }

    private void Update()
    {
        if (!Transitioning)
        {
            transform.position = followObject.position + defaultOffset;
        }
        else
        {
            if (newPosition != null)
            {
                var target = (Vector3)newPosition;
                var current = transform.position;
                var distance = Vector3.Distance(current, target);
                // Moves a fixed fraction of the remaining gap each frame, so motion slows near the
                // target; for example, dt 0.02 and speed 5 cover a tenth of the gap per frame.
                transform.Translate((target - current) * Time.deltaTime * transitionSpeed, Space.World);

                // The player object is hidden once the camera comes within 1.5 units, and nothing
                // here turns it back on.
                if (distance < 1.5f)
                {
                    player.gameObject.SetActive(false);
                }
                if (distance < 0.03f)
                {
                    transform.position = target;
                    newPosition = null;
                }
            }

            if (newRotation != null)
            {

                var target = Quaternion.Euler((Vector3)newRotation);
                var current = transform.rotation;
                // The angle is capped at 1 degree and divides the speed, so the last degree is
                // covered faster; below 0.01 degrees the rotation snaps and the target is cleared.
                var turnSpeedModifier = Quaternion.Angle(target, current);
                turnSpeedModifier = turnSpeedModifier < 1 ? turnSpeedModifier : 1;
                transform.rotation = Quaternion.Slerp(current, target, Time.deltaTime * (transitionSpeed / turnSpeedModifier));
                if (turnSpeedModifier < 0.01f)
                {
                    transform.rotation = target;
                    newRotation = null;
                }
            }


        }

        // Grows the orthographic size toward the default by a fraction of the gap, at least 0.005
        // per frame; default 5, size 1, dt 0.02 and speed 5 add 0.16. Any size not more than 0.01
        // below the default is set to the default.
        if (defaultOrthoSize - camera.orthographicSize > 0.01f)
        {
            var orthographicDifference = (defaultOrthoSize - camera.orthographicSize) * Time.deltaTime * transitionSpeed / 2.5f;
            camera.orthographicSize += Mathf.Max(orthographicDifference, 0.005f);
        }
        else
        {
            camera.orthographicSize = defaultOrthoSize;
        }
    }

    /// <summary>
    /// A null position turns the camera without moving it. Perspective is switched on before
    /// waiting, and only ResetPosition switches back to orthographic.
    /// </summary>
    async public Task Transition(Vector3? position, Vector3 rotation)
    {
        newPosition = position;
        newRotation = rotation;
        camera.orthographic = false;
        await Awaiters.Until(() => !newPosition.HasValue && !newRotation.HasValue);
    }

    public void ResetPosition(bool transition)
    {
        Config.Instance.walls.SetActive(false);
        Config.Instance.smallWalls.SetActive(true);
        Config.Instance.pawCamLight.SetActive(false);

        // Starting orthographic at size 1 lets Update zoom out to the default size, while the
        // position is left for Update's follow branch once no targets remain.
        if (transition)
        {
            transform.eulerAngles = defaultRotation;
            camera.orthographic = true;
            camera.orthographicSize = 1;
            return;
        }
        transform.localPosition = defaultOffset;

    }





}
