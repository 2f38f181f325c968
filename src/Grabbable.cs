/*
 * Marks an object the paw can grab, ties its rigidbody's physics to the paw camera's state, and
 * draws its outline on demand. It subscribes to PawCam's ActiveChanged in Awake. While the paw
 * camera is active on this object's interactable, Update keeps its transform inside the camera's
 * bounds.
 */
using Jalvizo;
using UnityEngine;

[RequireComponent(typeof(Outline))]
public class Grabbable : MonoBehaviour
{
    public bool canOutline = true;
    public bool active = true;
    public Rigidbody target;
    public Interactable interactable;
    public bool disablesPawCollisions = false;


    public bool isHandle;
    public bool useResponse;
    public ResponseCategoryType responseCategory;


    public Outline outline;
    public bool outlineActive;

    private Item item;
    public bool isLemon;
    private void Awake()
    {
        // Objects that also carry an Interactable keep the layer that component assigns.
        if (this.GetComponent<Interactable>() == null) this.gameObject.layer = LayerMask.NameToLayer("Grabbable");

        item = this.GetComponent<Item>();

        Singleton<PawCam>.Instance.ActiveChanged += OnPawCamActiveChanged;
    }
    void Start()
    {
        outline = this.gameObject.GetComponent<Outline>();
        if (outline != null)
        {
            outline.OutlineColor = Singleton<Config>.Instance.highlightMaterial.color;
            outline.OutlineMode = Outline.Mode.OutlineVisible;
            outline.OutlineWidth = 10f;
            outline.enabled = false;
        }
    }
    /// <summary>
    /// The outline shows only on frames where outlineActive was set since the last LateUpdate, and
    /// clearing it means callers must set it again every frame.
    /// </summary>
    void LateUpdate()
    {
        if (outline != null)
        {
            outline.enabled = outlineActive;
            outlineActive = false;
        }
    }

    void OnPawCamActiveChanged(bool value)
    {

        // Handles are skipped. Other targets freeze when the paw camera closes, and regain physics
        // on opening only if the camera is focused on this interactable.
        if (!isHandle)
        {
            if (!value)
            {
                target.isKinematic = true;
            }
            else
            {
                if (interactable == Singleton<PawCam>.Instance.interactable)
                    target.isKinematic = false;
            }
        }


    }

    public void Update()
    {
        if (Singleton<PawCam>.Instance.IsActive && Singleton<PawCam>.Instance.interactable == interactable)
        {
            Singleton<PawCam>.Instance.ClampObjectInBounds(this.transform);
        };
    }


}
