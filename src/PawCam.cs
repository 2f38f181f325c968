/*
 * Runs the close-up paw view used to handle objects. Begin swaps the main camera for the paw
 * camera, hides the player, places the camera from a PawCamConfig and enables its bounds box. End
 * undoes this and asks CameraController to reset. While the view is active, Escape or the middle
 * mouse button ends it unless the camera is transitioning.
 */
using System;
using UnityEngine;
using Jalvizo;

/// <summary>
/// Settings for one interaction: camera placement and field of view, the close and far paw depths
/// that PawController switches between with the right mouse button, and an optional box limiting
/// the paw.
/// </summary>
[Serializable]
public class PawCamConfig
{
    public Vector3  cameraPos;
    public Vector3  cameraRot;
    public float    cameraFov;

    public float    closeDistance;
    public float    farDistance;

    public BoxCollider bounds;
}

public class PawCam : Singleton<PawCam>
{
    public Camera           pawCamera;
    public PawController    pawController;

    public GameObject player;

    [HideInInspector]
    public PawCamConfig     config;
    [HideInInspector]
    public Interactable     interactable;

    public GameObject       wallColliders;
    public Transform        paw;

    private bool            active;
    public bool IsActive
    {
        get => active;
        set
        {
            // Every assignment sets the wall colliders to match and raises ActiveChanged, even
            // when the value is unchanged.
            active = value;
            wallColliders.SetActive(active);
            if (ActiveChanged != null)
            {
                ActiveChanged(active);
            }
        }
    }
    public event Action<bool> ActiveChanged;
    private GameObject mainCamera;

    private void Start()
    {
        mainCamera = Camera.main.gameObject;
    }

    private void Update()
    {
        if (IsActive && !Singleton<CameraController>.Instance.Transitioning)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(2))
            {
                End();
            }
        }
    }

    public void Begin(PawCamConfig config, Interactable interactable)
    {
        mainCamera.SetActive(false);
        pawCamera.gameObject.SetActive(true);
        // Resets the paw 1.5 units in front of the camera.
        paw.transform.localPosition = new Vector3(0, 0, 1.5f);
        player.SetActive(false);

        transform.position              = config.cameraPos;
        transform.localEulerAngles      = config.cameraRot;
        pawCamera.fieldOfView           = config.cameraFov;

        if (config.bounds != null)
        {
            config.bounds.enabled = true;
        }

        this.config         = config;
        this.interactable   = interactable;

        IsActive            = true;
    }

    public void End()
    {
        mainCamera.SetActive(true);
        pawCamera.gameObject.SetActive(false);
        player.SetActive(true);

        if (config?.bounds != null)
        {
            config.bounds.enabled = false;
        }

        config          = null;
        interactable    = null;

        IsActive        = false;

        Singleton<CameraController>.Instance.ResetPosition(true);
    }

    public void ClampObjectInBounds(Transform transform, float extentsMod = 0f)
    {
        if (config?.bounds == null)
        {
            return;
        }

        var innerBounds         = config.bounds.bounds;
        // Bounds.Expand grows the size by extentsMod, so each face moves out by half of it: with
        // 1, the paw may go 0.5 past every side.
        innerBounds.Expand(extentsMod);

        transform.position      = innerBounds.ClosestPoint(transform.position);
    }
}
