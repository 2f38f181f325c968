/*
 * Handles clicks on scene objects: hover highlighting, dialogue responses, item use and pickup,
 * and the hand-off to the paw camera. Awake subscribes to the paw camera's ActiveChanged and the
 * quest manager's TutorialFinished events, and the latter can set active, which Update needs
 * before any highlighting. Interact runs its checks in order, so a held overworld item consumes
 * the click and skips everything after it, while the paw-camera branch awaits the camera
 * transition before Begin and any pickup. Highlighting adds or removes a second material slot
 * holding Config's highlightMaterial.
 */
using Jalvizo;
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public bool canHighlight = true;
    public Transform PivotObject;
    public bool usePawCam = false;
    public PawCamConfig pawCamConfig;


    public bool useResponse;
    public bool activateAfterTutorial = true;
    public ResponseCategoryType responseCategory;

    public Item item;
    public bool active;
    public bool mouse_over;
    public bool isHighlighted = false;
    public MeshRenderer aaa;

    private void Awake()
    {
        Singleton<PawCam>.Instance.ActiveChanged += OnPawCamActiveChanged;
        Singleton<QuestManager>.Instance.TutorialFinished += OnTutorialFinished;
        this.gameObject.layer = LayerMask.NameToLayer("Interactable");
        // The pivot object's renderer is hidden here while the object itself stays in the scene.
        if (this.PivotObject != null)
        {
            this.PivotObject.GetComponent<Renderer>().enabled = false;
        }
    }

    void OnTutorialFinished()
    {
        if (activateAfterTutorial)
        {
            active = true;
        }

    }


    void Update()
    {
        // Inactive objects skip all highlight handling.
        if (!active) return;

        // During the outro any highlight is removed and no new one is added.
        if (Singleton<OutroManager>.Instance.active)
        {
            if (isHighlighted)
            {
                RemoveHighlightMaterial();
            }
            return;
        }

        // Hovering adds the highlight unless clicks are blocked or the paw camera is active, and
        // blocking clicks or moving away removes it.
        if (mouse_over && !isHighlighted && !Singleton<Config>.Instance.mouseClickBlocked)
        {


            if (canHighlight && !Singleton<PawCam>.Instance.IsActive)
            {
                AddHighlightMaterial();
            }
        }
        else if (mouse_over && isHighlighted && Singleton<Config>.Instance.mouseClickBlocked)
        {
            RemoveHighlightMaterial();
        }
        else if (!mouse_over && isHighlighted)
        {
            RemoveHighlightMaterial();
        }

        // The fridge also checks aaa directly: with two materials it still carries a highlight,
        // which is stripped whenever the mouse is away, even if isHighlighted is already false.
        if (!mouse_over && this.tag == "Fridge")
        {
            if (aaa.materials.Length == 2)
            {
                RemoveHighlightMaterial();
            }
        }
    }

    async public void Interact()
    {
        if (Singleton<OutroManager>.Instance.active) return;


        if (this.responseCategory == ResponseCategoryType.Toilet)
        {
            if (!Singleton<QuestManager>.Instance.toiletCleaned)
            {
                Singleton<ResponseManager>.Instance.ShowResponse("Not even I would drink from this..", ResponseCharacter.Dog);
            }
            else
            {
                Singleton<ResponseManager>.Instance.ShowResponse("No more floaters! Now I need somewhere to put the water..", ResponseCharacter.Dog);
            }


        }

        if (this.tag == "Fridge" && !Singleton<QuestManager>.Instance.ladderPlaced)
        {
            Singleton<ResponseManager>.Instance.ShowResponse("No problem.. if I was some giant mastiff.. Gotta find some booster thingy.", ResponseCharacter.Dog);
        }

        Item heldItem = Singleton<InventoryManager>.Instance.heldItem;

        // A held item allowed in the overworld always ends the interaction here; only the ladder
        // on the fridge is accepted, and any other pairing gets an invalid-action response.
        if (heldItem != null && heldItem.allowInOverworld)
        {
            if (heldItem.tag == "Ladder" && this.tag == "Fridge")
            {
                Singleton<QuestManager>.Instance.fridgeLadder.SetActive(true);
                Singleton<InventoryManager>.Instance.heldItem = null;
                Singleton<ResponseManager>.Instance.ShowResponse("This looks just about right. Prepare for the ascent!", ResponseCharacter.Dog, true);
                // ladderPlaced silences the fridge hint and makes later paw-camera visits use
                // Config's fridgeConfig.
                Singleton<QuestManager>.Instance.ladderPlaced = true;
            }
            else
            {
                Singleton<ResponseManager>.Instance.TriggerResponse(1f, ResponseCharacter.Dog, true, ResponseCategoryType.InvalidItemAction);
            }

            return;
        }




        if (useResponse)
        {
            Singleton<ResponseManager>.Instance.TriggerResponse(null, ResponseCharacter.Dog, false, responseCategory);
        }


        // birdCageSeen is set on every click, while the lockpick hint appears only until
        // birdCagePicked is set.
        if (this.tag == "BirdCage")
        {
            Singleton<QuestManager>.Instance.birdCageSeen = true;
        }

        if (this.tag == "BirdCage" && !Singleton<QuestManager>.Instance.birdCagePicked)
        {

            Singleton<ResponseManager>.Instance.ShowResponse("Damn, the stupid bird is out and locked his cage. Time to flex my lockpick skills! Now to find a proper tool.", ResponseCharacter.Dog);
        }

        if (this.tag == "WashingMachine" && !Singleton<QuestManager>.Instance.doughMade)
        {
            Singleton<ResponseManager>.Instance.ShowResponse("I think it had a dough setting somewhere here..", ResponseCharacter.Dog);
        }

        if (usePawCam)
        {

            // IsActive is set before the awaited transition, so Update stops adding highlights
            // while the camera is still moving.
            Singleton<PawCam>.Instance.IsActive = true;

            var config = pawCamConfig;
            if (this.tag == "Fridge" && Singleton<QuestManager>.Instance.ladderPlaced)
            {
                config = Singleton<Config>.Instance.fridgeConfig;
            }
            Singleton<CameraController>.Instance.camera.fieldOfView = config.cameraFov;

            Singleton<Config>.Instance.walls.SetActive(true);
            Singleton<Config>.Instance.smallWalls.SetActive(false);
            Singleton<Config>.Instance.pawCamLight.SetActive(true);

            // PawCam is placed at the target pose up front; the main camera then eases to the same
            // pose, and Begin runs only after it arrives.
            Singleton<PawCam>.Instance.transform.position = config.cameraPos;
            Singleton<PawCam>.Instance.transform.localEulerAngles = config.cameraRot;
            await Singleton<CameraController>.Instance.Transition(config.cameraPos, config.cameraRot);

            Singleton<PawCam>.Instance.Begin(config, this);


        }

        // When both apply, this runs only after the paw-camera transition, since Interact awaits
        // it. A successful pickup hides the item and switches its rigidbody out of kinematic mode.
        if (item != null && Singleton<InventoryManager>.Instance.PickupItem(item))
        {
            item.gameObject.SetActive(false);
            if (item.rigidbody != null)
            {
                item.rigidbody.isKinematic = false;
            }
        }


    }


    void OnPawCamActiveChanged(bool value)
    {
        // Any paw-camera toggle, on or off, clears the highlight.
        if (this.canHighlight)
        {
            RemoveHighlightMaterial();
        }


    }
    void OnMouseEnter()
    {
        mouse_over = true;
    }
    void OnMouseExit()
    {

        mouse_over = false;
    }

    /// <summary>
    /// Tints the material of every child renderer except those tagged Item.
    /// </summary>
    private void SetColor(Color color)
    {
        var childRenderers = transform.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in childRenderers)
        {
            if (renderer.transform.tag != "Item") renderer.material.color = color;
        }
    }

    /// <summary>
    /// Renderers with one material, or more than two, end with their first material plus the
    /// highlight, and any others are dropped. Those with exactly two are treated as already
    /// highlighted and left alone, and the listed tags are never touched.
    /// </summary>
    private void AddHighlightMaterial()
    {

        var renderers = transform.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            if (
                renderer.transform.tag != "Item" &&
                renderer.transform.tag != "Flour" &&
                renderer.transform.tag != "Eggs" &&
                renderer.transform.tag != "Bullshit" &&
                renderer.materials.Length != 2 &&
                renderer.materials.Length != 0
            )
            {
                var material = renderer.materials[0];
                renderer.materials = new Material[] { material, Singleton<Config>.Instance.highlightMaterial };
            }

        }
        isHighlighted = true;

    }
    /// <summary>
    /// Renderers with two or more materials are cut back to their first one, and single-material
    /// renderers are already plain.
    /// </summary>
    private void RemoveHighlightMaterial()
    {
        var renderers = transform.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer renderer in renderers)
        {
            if (
                renderer.transform.tag != "Item" &&
                renderer.transform.tag != "Flour" &&
                renderer.transform.tag != "Eggs" &&
                renderer.transform.tag != "Bullshit" &&
                renderer.materials.Length != 1 &&
                renderer.materials.Length != 0
            )
            {
                var material = renderer.materials[0];
                renderer.materials = new Material[] { material };
            }

        }
        isHighlighted = false;

    }





}
