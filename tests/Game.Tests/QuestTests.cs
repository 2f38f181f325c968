/*
 * Plays each quest step inside the Game scene that GameTest loads. Every fact builds the objects
 * it needs with Thing or MakeItem while they are inactive, wires their fields, and only then
 * activates them. It fakes trigger contacts with Touch, advances play with Host frames, seconds
 * and input, and then checks QuestManager flags, singleton state and the dialogue lines that
 * NextLine collects. The paw view facts share the PawShelf setup, and the lemonade and table facts
 * share Glass and Pour.
 */
using System.Threading;
using Jalvizo;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    /// <summary>
    /// These expression-bodied properties look up the singleton on every access rather than storing
    /// it, so each fact reads the instance from its own freshly loaded scene.
    /// </summary>
    PawCam pawCam => Singleton<PawCam>.Instance;
    GameObject paw => pawCam.paw.gameObject;
    AudioSource ding => Singleton<SFXManager>.Instance.ding;

    /// <summary>
    /// Calls the named handler on the target's components with the other object's Collider, which
    /// stands in for a physics trigger contact without a physics step. The default is an enter;
    /// passing "OnTriggerExit" fakes the object leaving.
    /// </summary>
    static void Touch(GameObject target, GameObject other, string message = "OnTriggerEnter")
    {
        target.SendMessage(message, other.GetComponent<Collider>());
    }

    /// <summary>
    /// Returns the same object so that a Thing, which starts inactive, can be activated inside an
    /// argument list, as in Pour.
    /// </summary>
    static GameObject Active(GameObject thing)
    {
        thing.SetActive(true);
        return thing;
    }

    // Its paw view looks along z from (5, 2, 3) at bounds around (5, 2, 4.5).
    Interactable PawShelf()
    {
        // The bounds box is centred at (5, 2, 4.5) with size (1, 1, 3), so it spans x 4.5 to 5.5,
        // y 1.5 to 2.5 and z 3 to 6.
        var shelf = MakeInteractable("Untagged");
        var bounds = Thing("Bounds", "Untagged", new Vector3(5f, 2f, 4.5f)).GetComponent<BoxCollider>();
        bounds.size = new Vector3(1f, 1f, 3f);
        // It starts disabled; the close-up fact expects the view to enable it while open and
        // disable it again on Escape.
        bounds.enabled = false;
        bounds.gameObject.SetActive(true);
        shelf.usePawCam = true;
        // closeDistance and farDistance put the paw at z 3 + 1.5 = 4.5 or z 3 + 2.5 = 5.5 along
        // the camera's view.
        shelf.pawCamConfig = new PawCamConfig { cameraPos = new Vector3(5f, 2f, 3f), cameraFov = 90f, closeDistance = 1.5f, farDistance = 2.5f, bounds = bounds };
        // The mouse starts at (960, 540); the close-up fact later moves it to (1920, 1080) and
        // reads the far corner of the bounds there.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        return shelf;
    }

    [Fact]
    public void ThePawCloseUpOpensOnInteractAndClosesOnEscape()
    {
        var main = Camera.main;
        var shelf = PawShelf();
        var config = shelf.pawCamConfig;

        shelf.Interact();
        // After 0.2 s the main camera should be moving toward cameraPos but the paw camera should
        // not yet have switched on.
        Host.RunSeconds(0.2f);
        Assert.InRange(Vector3.Distance(main.transform.position, config.cameraPos), 1f, 9f);
        Assert.False(pawCam.pawCamera.gameObject.activeSelf);
        // Allows up to 600 frames for the transition, then compares positions as strings, which
        // rounds to two decimals and absorbs float noise.
        Assert.True(Host.RunUntil(() => pawCam.pawCamera.gameObject.activeSelf, 600));
        Assert.Equal(config.cameraPos.ToString(), main.transform.position.ToString());
        // While the close-up is open, both the main camera and the player are expected to be
        // inactive.
        Assert.False(main.gameObject.activeSelf || Singleton<Config>.Instance.player.activeSelf);
        Assert.True(config.bounds.enabled && pawCam.IsActive);

        // The paw follows the mouse within the bounds grown by 1; the right button pushes it back.
        var pawAt = pawCam.paw;
        Host.RunSeconds(1f);
        // With no button held, the paw sits at the close distance: 3 + 1.5 = 4.5.
        Assert.Equal(4.5f, pawAt.position.z, 1);
        Host.PressMouseButton(1);
        Host.RunSeconds(4f);
        // Holding the right button for 4 s moves the paw out to the far distance: 3 + 2.5 = 5.5.
        Assert.Equal(5.5f, pawAt.position.z, 1);
        Host.ReleaseMouseButton(1);
        Input.mousePosition = new Vector3(1920f, 1080f, 0f);
        Host.RunSeconds(4f);
        // Growing the bounds by 1 adds 0.5 on each side, so x reaches 6 and y reaches 3. The
        // top-right mouse corner therefore puts the paw at (6, 3), back at the close z of 4.5.
        Assert.Equal("(6.00, 3.00, 4.50)", pawAt.position.ToString());

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // Escape hands control back at once: the main camera is orthographic again with a small
        // size.
        Assert.True(main.gameObject.activeSelf && Singleton<Config>.Instance.player.activeSelf && main.orthographic);
        Assert.False(pawCam.pawCamera.gameObject.activeSelf || pawCam.IsActive || config.bounds.enabled);
        Assert.InRange(main.orthographicSize, 1f, 1.1f);
        Host.RunSeconds(3f);
        // The orthographic size then grows to 5 over the next 3 s.
        Assert.Equal(5f, main.orthographicSize);
    }

    [Fact]
    public void ThePawGrabsTheNearestGrabbableAndLetsGo()
    {
        var shelf = PawShelf();
        // The cup is 0.6 off the bounds centre and the lemon sits exactly on it, so the lemon is
        // the nearest. The sock at x 9 lies outside the bounds and has no interactable.
        var cup = MakeItem("Cup", position: new Vector3(5.6f, 2f, 4.5f));
        cup.grabbable.interactable = shelf;
        var lemon = MakeItem("Lemon", position: new Vector3(5f, 2f, 4.5f));
        lemon.grabbable.isLemon = true;
        lemon.grabbable.interactable = shelf;
        lemon.rigidbody.isKinematic = true;
        var sock = MakeItem("Sock", position: new Vector3(9f, 2f, 4.5f));
        shelf.Interact();
        Assert.True(Host.RunUntil(() => pawCam.pawCamera.gameObject.activeSelf, 600));
        // Opening the view is expected to make the shelf's kinematic lemon physical, so the paw
        // can move it.
        Assert.False(lemon.rigidbody.isKinematic);

        Host.Frame();
        // One frame after opening, only the nearest grabbable, the lemon, is outlined.
        Assert.True(lemon.grabbable.outline.enabled);
        Assert.False(sock.grabbable.outline.enabled || cup.grabbable.outline.enabled);
        Host.PressMouseButton(0);
        Host.Frame();
        // A left click joins the lemon to the paw with a FixedJoint, freezes its rotation, plays
        // the grab sound and makes it the held item. Because isLemon is set, the lemon line also
        // shows.
        Assert.Same(lemon.rigidbody, paw.GetComponent<FixedJoint>().connectedBody);
        Assert.True(Singleton<SFXManager>.Instance.pawGrab.isPlaying);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, lemon.rigidbody.constraints);
        Assert.Same(lemon, inventory.heldItem);
        Assert.StartsWith("[Dog] I know what to do when life gives you lemons", NextLine());

        // A second left click releases it: the joint is removed and nothing is held.
        Host.PressMouseButton(0);
        Host.Frame();
        Assert.Null(inventory.heldItem);
        Assert.Null(paw.GetComponent<FixedJoint>());

        // The viewed interactable's grabbables stay in its bounds; all freeze when the view ends.
        lemon.transform.position = new Vector3(9f, 2f, 4.5f);
        Host.Frame();
        // The lemon is clamped to the ungrown bounds, so x 9 becomes their maximum of 5.5.
        Assert.Equal(5.5f, lemon.transform.position.x);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // On Escape the sock turns kinematic as well, even though it was never tied to the shelf.
        Assert.True(lemon.rigidbody.isKinematic && sock.rigidbody.isKinematic);
    }

    [Fact]
    public void FourTutorialItemsInTheDrawerFinishTheTutorial()
    {
        var drawer = Thing("Drawer");
        var quest = drawer.AddComponent<DrawerQuestScript>();
        // maxX of 1 is expected to clamp the drawer's local x, so the 3 set later comes back as 1.
        drawer.AddComponent<DrawerController>().maxX = 1f;
        var hints = Thing("Bedroom");
        // A 1 s hint cooldown, so the exit right after the enter stays silent.
        hints.AddComponent<BedroomHints>().hintCooldown = 1f;
        var door = MakeInteractable("Untagged");
        var dog = Singleton<Config>.Instance.player;
        Active(drawer);
        Active(hints);
        Host.Frame();

        // A reminder on entering or leaving, held back by the cooldown.
        var reminder = "[Dog] I should pick up all of the trash in the bedroom and put it somewhere out of sight..";
        Touch(hints, dog);
        Assert.Equal(reminder, NextLine());
        Touch(hints, dog, "OnTriggerExit");
        Assert.Null(NextLine());
        // Waits out the cooldown in real time without running any frames, then expects the exit to
        // show the reminder again.
        Thread.Sleep(1000);
        Touch(hints, dog, "OnTriggerExit");
        Assert.Equal(reminder, NextLine());

        drawer.transform.localPosition = new Vector3(3f, 0f, 0f);
        Host.Frame();
        Assert.Equal(1f, drawer.transform.localPosition.x);

        var sock = MakeItem("Sock");
        // A non-tutorial item entering the drawer must not be hidden and does not count toward the
        // tutorial.
        Touch(drawer, sock.gameObject);
        for (var i = 0; i < 4; i++)
        {
            var item = MakeItem("Trash");
            item.isTutorialItem = true;
            inventory.heldItem = item;
            // The flag is checked before each touch, so it is still false going into the fourth
            // one. Each tutorial item is then hidden and taken out of the hand.
            Assert.False(quests.BedroomCleaned);
            Touch(drawer, item.gameObject);
            Assert.False(item.gameObject.activeSelf);
            Assert.Null(inventory.heldItem);
        }
        Host.Frame();
        // After a frame the four items finish the tutorial: the door interactable turns active and
        // the blocker and the hints are hidden.
        Assert.True(sock.gameObject.activeSelf && quests.BedroomCleaned && door.active);
        Assert.False(quests.tutorialBlocker.activeSelf || hints.activeSelf);
        Assert.Equal("[Dog] Out of sight, out of mind!", NextLine());
    }

    GlassController Glass()
    {
        // The water object carries the "Water" tag, and its two colours differ so the material
        // colour reveals which state it is in.
        var water = Thing("Water", "Water");
        var waterController = water.AddComponent<WaterController>();
        waterController.renderera = water.GetComponent<MeshRenderer>();
        waterController.cleanColor = new Color(0f, 0.5f, 1f);
        waterController.poopColor = new Color(0.4f, 0.3f, 0f);
        Active(water);
        var glass = MakeItem("Glass").gameObject.AddComponent<GlassController>();
        glass.item = glass.GetComponent<Item>();
        glass.waterController = waterController;
        // The glass's water child starts inactive and is expected to appear when the glass is
        // filled.
        glass.water = Scenes.Make("GlassWater", glass.transform, false);
        glass.renderers = new[] { glass.GetComponent<Renderer>() };
        glass.lemonadeColor = new Color(1f, 1f, 0.5f);
        glass.waterIcon = new Sprite();
        glass.lemonadeIcon = new Sprite();
        return glass;
    }

    // The poop out, the brush in, then the glass in the water.
    static void Pour(GlassController glass)
    {
        var water = glass.waterController.gameObject;
        // The poop must leave before the brush arrives, because brushing with the poop still in is
        // refused.
        Touch(water, Active(Thing("Poop", "Poop")), "OnTriggerExit");
        Touch(water, Active(Thing("Brush", "ToiletBrush")));
        Touch(glass.gameObject, water);
    }

    [Fact]
    public void CleanToiletWaterAndALemonMakeLemonade()
    {
        var glass = Glass();
        var water = glass.waterController;
        var lemon = MakeItem("Lemon");

        // No brushing with the poop in, no dirty water in the glass, no lemon without water.
        Touch(water.gameObject, Active(Thing("Brush", "ToiletBrush")));
        Touch(glass.gameObject, water.gameObject);
        // A lemon is refused by an empty glass.
        Touch(glass.gameObject, lemon.gameObject);
        Host.Frame();
        Assert.False(water.isClean || quests.toiletCleaned || glass.hasWater || glass.hasLemonade);
        Assert.Equal(water.poopColor, water.renderera.material.color);

        Pour(glass);
        Host.Frame();
        // Pouring cleans the toilet, fills the glass, and sets the water colour, name and icon.
        Assert.True(quests.toiletCleaned && glass.water.activeSelf && quests.waterGained);
        Assert.Equal(water.cleanColor, water.renderera.material.color);
        Assert.Equal("Glass with water", glass.item.itemName);
        Assert.Same(glass.waterIcon, glass.item.sprite);

        inventory.heldItem = lemon;
        // A lemon touching a filled glass is taken from the hand, hidden, and turns the glass into
        // lemonade with the lemonade name, icon and tint.
        Touch(glass.gameObject, lemon.gameObject);
        Assert.Null(inventory.heldItem);
        Assert.Equal("Glass with lemonade", glass.item.itemName);
        Assert.True(quests.lemonadeMade);
        Assert.False(lemon.gameObject.activeSelf);
        Assert.Same(glass.lemonadeIcon, glass.item.sprite);
        Assert.Equal(glass.lemonadeColor, glass.renderers[0].material.color);
    }

    [Fact]
    public void TheStoredLadderOpensTheFridge()
    {
        // The ladder spot is the Interactable on the parent of the inventory's ladderNavCarver.
        var spot = inventory.ladderNavCarver.transform.parent.GetComponent<Interactable>();
        var ladder = MakeItem("Ladder");
        var sock = MakeItem("Sock");
        inventory.PickupItem(ladder);
        Assert.Equal("[Dog] Hey, this could work for the fridge! One small rung for dogkind..", NextLine());
        Assert.True(quests.ladderGained);
        // Storing the ladder hides the carver, disables the spot and keeps the ladder out of the
        // paw view.
        Assert.False(inventory.ladderNavCarver.activeSelf || spot.enabled || ladder.allowInPawCam);

        // A held item is never swapped for the ladder.
        inventory.heldItem = sock;
        inventory.SlotClicked(0);
        Assert.Same(sock, inventory.heldItem);
        inventory.heldItem = null;
        inventory.SlotClicked(0);
        Assert.Same(ladder, inventory.heldItem);

        var fridge = MakeInteractable("Fridge");
        fridge.usePawCam = true;
        fridge.pawCamConfig = new PawCamConfig();
        fridge.Interact();
        fridge.Interact();
        Assert.True(Host.RunUntil(() => pawCam.config != null, 600));
        // The fridge is given an empty config, yet the paw view is expected to open with the
        // Config's fridgeConfig.
        Assert.Same(Singleton<Config>.Instance.fridgeConfig, pawCam.config);
    }

    [Fact]
    public void TheScrewdriverOpensTheBirdCage()
    {
        var cage = Thing("CageLock");
        var script = cage.AddComponent<BirdCageDoorScript>();
        script.lockTop = Scenes.Make("LockTop");
        script.lockBottom = Scenes.Make("LockBottom").AddComponent<Rigidbody>();
        var door = MakeItem("CageDoor");
        var eggs = MakeItem("Eggs");
        script.door = door.rigidbody;
        script.doorGrabbable = door.grabbable;
        script.eggs = eggs.grabbable;
        // The door and the lower lock start kinematic and inactive for grabbing, so the unlock can
        // be seen flipping them.
        script.lockBottom.isKinematic = door.rigidbody.isKinematic = true;
        door.grabbable.active = eggs.grabbable.active = false;
        Active(cage);

        // Only a screwdriver opens the lock; a lemon leaves it shut.
        Touch(cage, MakeItem("Lemon").gameObject);
        Assert.False(script.unlocked || door.grabbable.active);
        Touch(cage, MakeItem("Screwdriver").gameObject);
        Assert.True(script.unlocked && quests.birdCagePicked && door.grabbable.active && eggs.grabbable.active);
        // Unlocking hides the top lock, makes the door and lower lock physical, enables the door
        // and the eggs for grabbing, and plays the lockpick sound.
        Assert.False(script.lockTop.activeSelf || door.rigidbody.isKinematic || script.lockBottom.isKinematic);
        Assert.True(Singleton<SFXManager>.Instance.lockpick.isPlaying);
        Assert.StartsWith("[Dog] Just a little push here", NextLine());
    }

    [Fact]
    public void WashingFlourEggsAndMilkMakesDough()
    {
        var drum = Thing("Drum").AddComponent<WashingMachineQuestScript>();
        drum.flourObject = MakeItem("Flour").gameObject;
        drum.eggsObject = MakeItem("Eggs").gameObject;
        drum.milkObject = MakeItem("Milk").gameObject;
        drum.doughObject = Scenes.Make("Dough", active: false);
        var button = Thing("WashButton").AddComponent<WashingMachineButton>();
        button.handle = MakeItem("Handle").grabbable;
        button.door = MakeItem("WashDoor").rigidbody;
        button.washQuestScript = drum;
        Active(drum.gameObject);
        Active(button.gameObject);

        foreach (var ingredient in new[] { drum.flourObject, drum.eggsObject, drum.milkObject })
        {
            Touch(drum.gameObject, ingredient);
        }
        // Milk leaving the drum takes away its ingredient, so the paw's press at 295 does not
        // start a wash.
        Touch(drum.gameObject, drum.milkObject, "OnTriggerExit");
        Host.Frame();
        Touch(button.gameObject, paw);
        Assert.False(button.washed);
        // Putting the milk back completes the three ingredients and shows the cake-mix line.
        Touch(drum.gameObject, drum.milkObject);
        Assert.Equal("[Dog] One cake mix coming right up!", NextLine());

        // Only the paw, with the door within 5 degrees of closed, either side.
        button.door.gameObject.AddComponent<WashingMachineDoorFix>();
        // A door at 6 degrees is outside the 5 degree window, so this press does not count.
        button.door.transform.localEulerAngles = new Vector3(6f, 0f, 0f);
        Host.Frame();
        Touch(button.gameObject, paw);
        button.door.transform.localEulerAngles = new Vector3(356f, 10f, 10f);
        Host.Frame();
        // WashingMachineDoorFix is expected to keep x and force y and z to 90 and 270.
        Assert.Equal("(356.00, 90.00, 270.00)", button.door.transform.localEulerAngles.ToString());
        // 356 is 4 degrees short of 360 and so counts as closed, but only the paw can press the
        // button.
        Touch(button.gameObject, drum.flourObject);
        Assert.False(button.washed);
        Touch(button.gameObject, paw);
        // A wash locks the door as kinematic and disables the handle.
        Assert.True(button.washed && button.door.isKinematic && !button.handle.active);

        Host.RunSeconds(2.9f);
        Assert.False(drum.doughObject.activeSelf || ding.isPlaying);
        Host.RunSeconds(0.2f);
        // The dough appears after 2.9 s but within 3.1 s. The ingredients are hidden, the ding
        // plays, and the handle and door are released.
        Assert.True(drum.doughObject.activeSelf && ding.isPlaying && button.handle.active && quests.doughMade);
        Assert.False(drum.flourObject.activeSelf || drum.eggsObject.activeSelf || drum.milkObject.activeSelf || button.door.isKinematic);
    }

    [Fact]
    public void TheDogBowlScoopsTheDough()
    {
        var trigger = Thing("DoughTrigger").AddComponent<DoughQuestTrigger>();
        var bowl = MakeItem("DogBowl");
        trigger.dogBowl = bowl;
        trigger.doughInBowl = Scenes.Make("DoughInBowl", bowl.transform, false);
        trigger.sprite = new Sprite();
        Active(trigger.gameObject);

        // Only the dog bowl scoops the dough; a cake has no effect.
        Touch(trigger.gameObject, MakeItem("Cake").gameObject);
        Assert.False(trigger.doughInBowl.activeSelf);
        Touch(trigger.gameObject, bowl.gameObject);
        Assert.True(trigger.doughInBowl.activeSelf);
        // Scooping fills the bowl, renames it, swaps its sprite and disables the trigger, so it
        // cannot fire again.
        Assert.False(trigger.gameObject.activeSelf);
        Assert.Equal("Bowl with dough", bowl.itemName);
        Assert.Same(trigger.sprite, bowl.sprite);
        Assert.StartsWith("[Dog] Filled to the brim", NextLine());
    }

    OvenButtonScript Oven(Item bowl)
    {
        var oven = Thing("Oven").AddComponent<OvenQuestScript>();
        oven.bowlObject = bowl.gameObject;
        oven.doughInBowlObject = Scenes.Make("DoughInBowl", bowl.transform);
        oven.cakeObject = MakeItem("Cake").gameObject;
        oven.cakeObject.SetActive(false);
        var button = Thing("OvenButton").AddComponent<OvenButtonScript>();
        button.handle = MakeItem("Handle").grabbable;
        button.door = MakeItem("OvenDoor").rigidbody;
        button.ovenQuestScript = oven;
        Active(oven.gameObject);
        // Active returns the GameObject, so the button script is fetched again to be returned.
        return Active(button.gameObject).GetComponent<OvenButtonScript>();
    }

    [Fact]
    public void BakingTheBowlWithDoughMakesTheCake()
    {
        var bowl = MakeItem("DogBowl", position: new Vector3(2f, 1f, 3f));
        var button = Oven(bowl);
        var oven = button.ovenQuestScript;

        // Only a bowl with dough counts, until it leaves.
        oven.doughInBowlObject.SetActive(false);
        // With the dough hidden, the bowl does not count toward the oven's bowl flag.
        Touch(oven.gameObject, bowl.gameObject);
        Assert.False(oven.bowl);
        oven.doughInBowlObject.SetActive(true);
        Touch(oven.gameObject, bowl.gameObject);
        Assert.True(oven.bowl);
        // The bowl flag drops when the bowl leaves, so it is put back in before baking.
        Touch(oven.gameObject, bowl.gameObject, "OnTriggerExit");
        Assert.False(oven.bowl);
        Touch(oven.gameObject, bowl.gameObject);

        // The door is closed within 5 degrees of 0, either side.
        button.door.transform.localEulerAngles = new Vector3(6f, 0f, 0f);
        // As with the washer, 6 degrees fails and 357 counts as closed.
        Touch(button.gameObject, paw);
        Assert.False(button.cooked);
        button.door.transform.localEulerAngles = new Vector3(357f, 0f, 0f);
        Touch(button.gameObject, paw);
        Assert.True(button.cooked && button.door.isKinematic && !button.handle.active);

        Host.RunSeconds(2.9f);
        Assert.False(oven.cakeObject.activeSelf || ding.isPlaying);
        Host.RunSeconds(0.2f);
        // After about 3 s the cake appears in place of the bowl, the ding plays, and the quest and
        // handle are released.
        Assert.True(oven.cakeObject.activeSelf && ding.isPlaying && quests.cakeGained && button.handle.active);
        Assert.False(bowl.gameObject.activeSelf || button.door.isKinematic);
        // The cake takes the bowl's position, (2, 1, 3).
        Assert.Equal(bowl.transform.position.ToString(), oven.cakeObject.transform.position.ToString());

        // OverDoorFix springs the door near closed and weights it past 359.7 degrees.
        var hinge = button.door.gameObject.AddComponent<HingeJoint>();
        var fix = button.door.gameObject.AddComponent<OverDoorFix>();
        fix.HingeJoint = hinge;
        fix.fixSpring = true;
        // Each tuple is an angle, whether the spring should be on, and the expected door mass: the
        // spring is on at 5 and 351 but off at 45. Only 359.8, past 359.7, weighs 100, and the
        // mass returns to 1 otherwise.
        foreach (var (angle, spring, mass) in new[] { (5f, true, 1f), (45f, false, 1f), (351f, true, 1f), (359.8f, true, 100f) })
        {
            button.door.transform.localEulerAngles = new Vector3(angle, 0f, 0f);
            Host.Frame();
            Assert.Equal(spring, hinge.useSpring);
            Assert.Equal(mass, button.door.mass);
        }
    }

    [Fact]
    public void TheCakeAndTheLemonadeOnTheTableEndTheGame()
    {
        var table = Active(Thing("BarTable")).AddComponent<TableQuestTrigger>();
        var glass = Glass();
        // A plain glass without lemonade does not count on the table.
        Touch(table.gameObject, glass.gameObject);
        Assert.False(table.lemonade);

        Pour(glass);
        Touch(glass.gameObject, MakeItem("Lemon").gameObject);
        var cake = MakeItem("Cake").gameObject;

        Touch(table.gameObject, cake);
        // The cake leaves again before the glass arrives, so neither the cake flag nor the finish
        // is set.
        Touch(table.gameObject, cake, "OnTriggerExit");
        Touch(table.gameObject, glass.gameObject);
        Host.Frame();
        Assert.False(table.finished || table.cake);
        // With the cake back beside the lemonade, the table finishes the quest line and the outro
        // starts.
        Touch(table.gameObject, cake);
        Host.Frame();
        Assert.True(table.finished && quests.finished && Singleton<OutroManager>.Instance.active);
    }
}
