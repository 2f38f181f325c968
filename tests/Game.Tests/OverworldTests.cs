/*
 * Drives the dog in the Game scene through screen clicks, using the GameTest base. The tests cover
 * walking and turning, interacting, the hover highlight, inventory slots and tooltips, reactions
 * to quest items, music swaps, the console, the oof sound, idles and timed hints. GroundUnder
 * turns a screen point into the point it hits on the Ground layer, and Click sets the mouse there,
 * presses the left button and runs one frame. The Animator here keeps every trigger once it is
 * set, so GetBool reports whether a trigger was ever fired.
 */
using System.Linq;
using Jalvizo;
using UnityEngine;
using Xunit;

public class OverworldTests : GameTest
{
    /// <summary>
    /// This is read anew from the Config singleton on each access.
    /// </summary>
    Transform dog => Singleton<Config>.Instance.player.transform;
    /// <summary>
    /// A screen point over the inventory. A click there must not walk the dog, and hovering there
    /// clears the highlight.
    /// </summary>
    readonly Vector3 overSlot = new Vector3(900f, 60f, 0f);

    Vector3 GroundUnder(Vector3 screenPoint)
    {
        // The ray reaches at most 100 units and only hits the Ground layer.
        Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out var hit, 100f, LayerMask.GetMask("Ground"));
        return hit.point;
    }

    void Click(Vector3 screenPoint)
    {
        // The mouse position is set before the press, so the frame that handles the click reads
        // it.
        Input.mousePosition = screenPoint;
        Host.PressMouseButton(0);
        Host.Frame();
    }

    [Fact]
    public void ClickingTheGroundWalksTheDogThere()
    {
        var animator = dog.GetComponent<Animator>();
        var target = GroundUnder(new Vector3(1400f, 200f, 0f));
        var agent = dog.GetComponent<UnityEngine.AI.NavMeshAgent>();

        // No walking where no path is found.
        agent.enabled = false;
        Click(new Vector3(1400f, 200f, 0f));
        Assert.False(animator.GetBool("StartWalk"));
        agent.enabled = true;
        Click(new Vector3(1400f, 200f, 0f));
        Assert.True(animator.GetBool("StartWalk"));
        // StopWalk has not fired yet, so the walk is still under way.
        Assert.False(animator.GetBool("StopWalk"));
        Assert.True(RunUntil(() => animator.GetBool("StopWalk"), 600));
        // The dog ends on the ground point under the click, to printed precision.
        Assert.Equal(target.ToString(), dog.position.ToString());
    }

    [Fact]
    public void SharpTurnsTurnFastAndWalkSlow()
    {
        var navigation = dog.GetComponent<PlayerNavigation>();

        // Straight behind the dog, far away.
        Click(new Vector3(960f, 0f, 0f));
        // One frame passes after the click before the start is read, and then a single frame's
        // movement is measured.
        Host.Frame();
        var start = dog.position;
        Host.Frame();
        Assert.Equal(10f, navigation.rotSpeed);
        // A sharp turn sets the turn speed to 10 and slows the walk to 80%. One frame is taken as
        // 1/60 s, so the expected step is movementSpeed × 0.8 / 60, compared to 3 decimal places.
        Assert.Equal(navigation.movementSpeed * 0.8f / 60f, Vector3.Distance(start, dog.position), 3);
    }

    [Fact]
    public void ClickingAnInteractableWalksToItsPivotThenInteracts()
    {
        var screenPoint = new Vector3(1400f, 540f, 0f);
        var bed = Thing("Bed", "Untagged", GroundUnder(screenPoint));
        // The pivot sits one unit towards −z from the bed and is parented to it.
        var pivot = Thing("Pivot", "Untagged", bed.transform.position + new Vector3(0f, 0f, -1f), bed.transform);
        pivot.SetActive(true);
        var interactable = bed.AddComponent<Interactable>();
        interactable.PivotObject = pivot.transform;
        interactable.useResponse = true;
        interactable.responseCategory = ResponseCategoryType.Bed;
        interactable.active = true;
        bed.SetActive(true);

        Click(screenPoint);
        Assert.Equal("[Dog] My human's bed, so soft.", NextLine());
        // The dog stops at the pivot, not at the clicked point on the bed.
        Assert.Equal(pivot.transform.position.ToString(), dog.position.ToString());
    }

    [Fact]
    public void NoWalkingInThePawViewOrOverTheInventory()
    {
        // While the paw view is active, a click leaves the dog at the origin.
        Singleton<PawCam>.Instance.IsActive = true;
        Click(new Vector3(1400f, 200f, 0f));
        Host.RunSeconds(1f);
        Singleton<PawCam>.Instance.IsActive = false;
        Assert.Equal(Vector3.zero.ToString(), dog.position.ToString());

        Input.mousePosition = overSlot;
        // One frame passes with the mouse over the slots before the click.
        Host.Frame();
        Click(overSlot);
        Host.RunSeconds(1f);
        Assert.Equal(Vector3.zero.ToString(), dog.position.ToString());
    }

    [Fact]
    public void HighlightFollowsTheMouseUntilBlocked()
    {
        var couch = MakeInteractable("Couch");
        couch.active = true;
        var renderer = couch.GetComponent<MeshRenderer>();
        // Highlighted means the renderer carries a second material, and that material is the
        // configured highlight material.
        bool Highlighted() => renderer.materials.Length == 2 && renderer.materials[1] == Singleton<Config>.Instance.highlightMaterial;

        couch.gameObject.SendMessage("OnMouseEnter");
        Host.Frame();
        Assert.True(Highlighted());
        couch.gameObject.SendMessage("OnMouseExit");
        Host.Frame();
        Assert.False(Highlighted());

        couch.gameObject.SendMessage("OnMouseEnter");
        // The couch is still entered. The mouse over the inventory removes the highlight, and
        // moving it away restores it.
        Input.mousePosition = overSlot;
        Host.RunSeconds(0.1f);
        Assert.False(Highlighted());
        Input.mousePosition = Vector3.zero;
        Host.RunSeconds(0.1f);
        Assert.True(Highlighted());

        Singleton<PawCam>.Instance.IsActive = true;
        // Turning on the paw view removes the highlight at once, before any frame runs.
        Assert.False(Highlighted());
        Host.Frame();
        Assert.False(Highlighted());
        Singleton<PawCam>.Instance.IsActive = false;
        Host.Frame();
        Assert.True(Highlighted());

        // An active outro also removes the highlight.
        Singleton<OutroManager>.Instance.active = true;
        Host.Frame();
        Assert.False(Highlighted());
    }

    [Fact]
    public void InteractingAnswersForWhatIsThere()
    {
        string Interact(Interactable interactable)
        {
            // Each interaction starts from a cleared box and returns the first line it shows.
            responses.Clear();
            interactable.Interact();
            return NextLine();
        }

        var toilet = MakeInteractable("Untagged");
        toilet.responseCategory = ResponseCategoryType.Toilet;
        Assert.Equal("[Dog] Not even I would drink from this..", Interact(toilet));
        quests.toiletCleaned = true;
        // The toilet's line depends on the toiletCleaned flag.
        Assert.Equal("[Dog] No more floaters! Now I need somewhere to put the water..", Interact(toilet));

        var plant = MakeInteractable("Untagged");
        var cage = MakeInteractable("BirdCage");
        Assert.StartsWith("[Dog] Damn, the stupid bird is out", Interact(cage));
        // Interacting with the cage also marks it as seen.
        Assert.True(quests.birdCageSeen);
        Assert.Equal("[Dog] I think it had a dough setting somewhere here..", Interact(MakeInteractable("WashingMachine")));

        // An overworld item in hand: only the ladder on the fridge does something.
        var fridge = MakeInteractable("Fridge");
        Assert.StartsWith("[Dog] No problem.. if I was some giant mastiff", Interact(fridge));
        inventory.heldItem = MakeItem("Bone");
        // Holding a bone on a plain interactable only gives the "doesn't go there" line.
        Assert.Equal("[Dog] That doesn't go there.", Interact(plant));
        // The ladder's line waits for the fridge's own.
        inventory.heldItem = MakeItem("Ladder");
        Assert.StartsWith("[Dog] No problem..", Interact(fridge));
        Assert.Equal("[Dog] This looks just about right. Prepare for the ascent!", NextLine());
        // Placing the ladder shows the fridge ladder and empties the dog's hand.
        Assert.True(quests.ladderPlaced && quests.fridgeLadder.activeSelf);
        Assert.Null(inventory.heldItem);

        var sock = MakeInteractable("Untagged");
        sock.item = MakeItem("Sock");
        sock.Interact();
        // An interactable carrying an item hides that item and puts its sprite in the first slot.
        Assert.False(sock.item.gameObject.activeSelf);
        Assert.Same(sock.item.sprite, FindSlots()[0].image.sprite);
    }

    static InventoryItemUIController[] FindSlots()
    {
        // The slots are the item controllers under the tooltip canvas, in the order they are
        // returned.
        return Singleton<TooltipManager>.Instance.canvas.GetComponentsInChildren<InventoryItemUIController>();
    }

    [Fact]
    public void SlotsStoreTakeOutAndSwapTheHeldItem()
    {
        var slots = FindSlots();
        var sfx = Singleton<SFXManager>.Instance;
        var tooltip = Singleton<TooltipManager>.Instance;
        var toy = MakeItem("Toy");
        var sock = MakeItem("Sock");
        var soap = MakeItem("Soap", allowInOverworld: false);

        // Three pickups fill every slot, as the All check shows, so the fourth is refused with a
        // line and nothing ends up in hand.
        Assert.True(inventory.PickupItem(toy) && inventory.PickupItem(sock) && inventory.PickupItem(soap));
        Assert.True(sfx.putInInv.isPlaying);
        Assert.All(slots, x => Assert.True(x.image.gameObject.activeSelf));
        responses.Clear();
        Assert.False(inventory.PickupItem(MakeItem("Bone")));
        Assert.Equal("[Dog] My paws are full, I can't carry more.", NextLine());
        Assert.Null(inventory.heldItem);

        // Taking out with the mouse; the held item's name shows with a border.
        Input.mousePosition = overSlot;
        slots[0].OnPointerEnter(null);
        Host.PressMouseButton(0);
        Host.Frame();
        Assert.Same(toy, inventory.heldItem);
        Assert.False(slots[0].image.gameObject.activeSelf);
        Assert.True(sfx.pullOutInv.isPlaying);
        // The tooltip shows on the frame after the item is taken out. It carries the held item's
        // name and a border.
        Host.Frame();
        Assert.True(tooltip.tooltip.gameObject.activeSelf && tooltip.border.activeSelf);
        Assert.Equal("Toy", tooltip.label.text);
        slots[0].OnPointerExit(null);

        // Swapping, then storing into the empty slot.
        inventory.SlotClicked(1);
        Assert.Same(sock, inventory.heldItem);
        Assert.Same(toy.sprite, slots[1].image.sprite);
        inventory.SlotClicked(0);
        Assert.Null(inventory.heldItem);

        // Outside the paw view an item not allowed there stays put.
        inventory.SlotClicked(2);
        Assert.Null(inventory.heldItem);
        Assert.True(slots[2].image.gameObject.activeSelf);

        // A hovered slot shows its item's name without a border.
        slots[1].OnPointerEnter(null);
        Host.Frame();
        Assert.Equal("Toy", tooltip.label.text);
        Assert.True(tooltip.tooltip.gameObject.activeSelf);
        Assert.False(tooltip.border.activeSelf);
        slots[1].OnPointerExit(null);
        Host.Frame();
        Assert.False(tooltip.tooltip.gameObject.activeSelf);
    }

    [Fact]
    public void StoringQuestItemsGetsTheirReactions()
    {
        // Each call picks the item into slot 0, reads the reaction, takes the item back out and
        // drops it from the hand. This leaves slot 0 empty for the next call.
        string Store(string tag)
        {
            responses.Clear();
            inventory.PickupItem(MakeItem(tag));
            var line = NextLine();
            inventory.SlotClicked(0);
            inventory.heldItem = null;
            return line;
        }

        Assert.Equal("[Dog] Bird cage here I come! The locks got no chance..", Store("Screwdriver"));
        Assert.StartsWith("[Dog] White - check", Store("Flour"));
        Assert.True(quests.flourGained);
        Assert.StartsWith("[Dog] Yes! My favoritest thing", Store("DogBowl"));
        Assert.StartsWith("[Dog] Mmm-mm smells great!", Store("Cake"));
        Assert.Equal("[Dog] Who the heck stores milk in a jar? Anyway..", Store("Milk"));
        Assert.True(quests.milkGained);
        // The lemon's line is not checked, only the quest flag it sets.
        Store("Lemon");
        Assert.True(quests.lemonsGained);
    }

    [Fact]
    public void StoringTheBradaSwapsTheMusicForItsTrack()
    {
        var anino = Singleton<AninoScript>.Instance;
        var music = Singleton<BackgorundMusicManager>.Instance.audioSource;
        Host.Frame();
        Assert.Equal(0f, anino.audioSource.volume);

        inventory.PickupItem(MakeItem("Brada"));
        // Storing the Brada disables the script, raises its source to full volume, and silences
        // and stops the background music.
        Host.RunSeconds(1.5f);
        Assert.False(anino.enabled);
        Assert.Equal(1f, anino.audioSource.volume);
        Assert.Equal(0f, music.volume);
        Assert.False(music.isPlaying);

        inventory.SlotClicked(0);
        // Taking the Brada out reverses this, bringing the music back to between 0.5 and 0.55.
        Host.RunSeconds(1.5f);
        Assert.True(anino.enabled);
        Assert.Equal(0f, anino.audioSource.volume);
        Assert.InRange(music.volume, 0.5f, 0.55f);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ThePawOnTheConsoleTogglesTheMadScienceAndTheMusic()
    {
        var music = Singleton<BackgorundMusicManager>.Instance.audioSource;
        var paw = Singleton<PawCam>.Instance.paw;
        var console = Thing("Console").AddComponent<ConsoleController>();
        console.paw = paw;
        console.madScience = Scenes.Make("MadScience");
        console.madScienceAudio = Scenes.Source(console.gameObject, "mad science");
        console.gameObject.SetActive(true);
        Host.Frame();

        // The first paw touch shows the mad science at once. Its sound starts within 1.2 s, and
        // the music drops to 0.
        console.gameObject.SendMessage("OnTriggerEnter", paw.GetComponent<Collider>());
        Assert.True(console.madScience.activeSelf);
        Assert.False(console.madScienceAudio.isPlaying);
        Host.RunSeconds(1.2f);
        Assert.True(console.madScienceAudio.isPlaying);
        Assert.Equal(0f, music.volume);

        // A second touch turns it off and restores the music.
        console.gameObject.SendMessage("OnTriggerEnter", paw.GetComponent<Collider>());
        Host.RunSeconds(1.2f);
        Assert.False(console.madScience.activeSelf);
        Assert.InRange(music.volume, 0.5f, 0.55f);

        console.gameObject.SendMessage("OnTriggerEnter", paw.GetComponent<Collider>());
        Host.RunSeconds(1.2f);
        // After it is turned on a third time, leaving the paw view turns it off and brings back
        // the music.
        Singleton<PawCam>.Instance.IsActive = false;
        Host.RunSeconds(1.2f);
        Assert.False(console.madScience.activeSelf);
        Assert.InRange(music.volume, 0.5f, 0.55f);
    }

    [Fact]
    public void OofOnlyForThePaw()
    {
        var oof = Singleton<SFXManager>.Instance.oof;
        var target = Thing("Lamp");
        target.AddComponent<OofScript>();
        target.SetActive(true);

        // The dog's own collider gives no oof; only the paw's collider does.
        target.SendMessage("OnTriggerEnter", dog.GetComponent<Collider>());
        Assert.False(oof.isPlaying);
        target.SendMessage("OnTriggerEnter", Singleton<PawCam>.Instance.paw.GetComponent<Collider>());
        Assert.True(oof.isPlaying);
    }

    [Fact]
    public void TheStandingDogPlaysSpecialIdles()
    {
        var animation = dog.GetComponent<PlayerAnimationController>();
        var animator = animation.animator;
        animation.specialIdleChance = 1f;

        // Even at chance 1, no special idle fires in the first 6.5 s. Within the next 30 s, both
        // fire at least once.
        Host.RunSeconds(6.5f);
        Assert.False(animator.GetBool("IdleShake") || animator.GetBool("IdleStomp"));
        Host.RunSeconds(30f);
        Assert.True(animator.GetBool("IdleShake") && animator.GetBool("IdleStomp"));
    }

    [Fact]
    public void HintsComeEveryMinuteForAnOpenStepUntilTheEnd()
    {
        Host.RunSeconds(57f, 0.25f);
        // The first hint arrives around the one-minute mark. It is one of the four hints for steps
        // that are still open.
        Assert.True(RunUntil(() => lines.Count == 1, 600));
        Assert.Contains(lines[0], new[]
        {
            "[Dog] I should look for something to be able to reach the fridge shelves",
            "[Dog] I should find a source of clean water for the lemonade",
            "[Dog] I should look for the milk in the fridge. I think my human has some in there.",
            "[Dog] I think we have something flour-like in the bathroom",
        });

        // With every step done but the cake, only the bowl hint is left.
        quests.ladderPlaced = quests.birdCagePicked = quests.waterGained = quests.toiletCleaned = true;
        quests.lemonsGained = quests.lemonadeMade = quests.milkGained = quests.flourGained = true;
        quests.doughMade = quests.doughBowlGained = true;
        Host.RunSeconds(55f, 0.25f);
        Assert.True(RunUntil(() => lines.Count == 2, 600));
        Assert.Equal("[Dog] I think my bowls in the living room", lines[1]);

        quests.finished = true;
        // The condition never holds, so this waits out the full bound of 70 × 60. At the 1/60 s
        // frame the walk test assumes, that is 70 s, more than the minute between hints, and still
        // no new line appears.
        RunUntil(() => false, 70 * 60);
        Assert.Equal(2, lines.Count);
    }
}
