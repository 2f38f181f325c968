/*
 * Builds the Logo, Intro and Game scenes by name. Build sets the shared root that Make parents new
 * objects to, then runs the matching builder. Each builder creates objects, adds components and
 * assigns the fields those components read, often handing one object, source or clip to several
 * scripts. Fade, Music and ResponseBox are shared pieces that the Intro and Game builders add
 * first. Clip and Source make silent clips whose length is all that matters. Make needs a Build to
 * have set root first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code with only the objects its scripts reach, as a scene load does: every
/// object is made under an inactive root, its fields set, then the root is activated. Art and sound
/// are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Replaced by every Build and read by Make as the default parent. Before the first Build it is
    /// null, so Make without a parent would throw a NullReferenceException on root.transform.
    /// </summary>
    static GameObject root;

    public static void Build(string sceneName)
    {
        root = new GameObject(sceneName);
        // Deactivated before any child is made, so every field assigned below is in place before
        // any script on these objects wakes.
        root.SetActive(false);
        // A name with no case builds nothing, leaving an empty scene root.
        switch (sceneName)
        {
            case "Logo":
                Logo();
                break;
            case "Intro":
                Intro();
                break;
            case "Game":
                Game();
                break;
        }
        // This wakes every object made active below the root; those made with active: false stay
        // asleep until a script turns them on.
        root.SetActive(true);
    }

    /// <summary>
    /// A new object under the parent, or under the scene root; it wakes only once it and the root
    /// are active.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        // With ui the object is created with a RectTransform, which is what lets Game cast the
        // slot and tooltip transforms to RectTransform; a plain object would make those casts
        // throw.
        var gameObject = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        gameObject.transform.parent = parent ?? root.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    public static AudioClip Clip(string name, float seconds = 1f)
    {
        // One channel at 44100 samples a second, so length is samples over frequency: 2 seconds
        // gives 88200 samples and length 2, and 0.4 gives 17640. The int cast drops any fraction
        // of a sample.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioSource Source(GameObject gameObject, string clipName, float seconds = 1f)
    {
        // Each call adds a new source, so an object given several clips, as the SFX object is,
        // carries one AudioSource per clip.
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = Clip(clipName, seconds);
        return source;
    }

    static IntroLine Line(string text, ResponseCharacter character, string voice)
    {
        // A null voice gives a line with no clip, as with the dog's lines; voiced lines get a
        // 2-second clip.
        return new IntroLine(text) { character = character, audioClip = voice == null ? null : Clip(voice, 2f) };
    }

    static void Logo()
    {
        Fade();
        Make("LogoManager").AddComponent<LogoManager>().duration = 2f;
    }

    static void Intro()
    {
        Fade();
        Music();
        ResponseBox();

        var title = Make("Title");
        title.AddComponent<BoxCollider>();
        var titleController = title.AddComponent<TitleController>();
        // The same source is handed to IntroManager below, so both scripts play through one
        // AudioSource.
        titleController.titleSound = Source(title, "title", 2f);

        var buttons = Make("Buttons");
        var start = Button("Start", buttons.transform).AddComponent<IntroStartButtonController>();
        start.buttonObject = start.gameObject;
        start.highlightColor = new Color(1f, 0.8f, 0f);
        start.initColor = new Color(1f, 1f, 1f);
        var exit = Button("Exit", buttons.transform).AddComponent<IntroExitButtonController>();
        exit.buttonObject = exit.gameObject;
        // GetComponent finds the MeshRenderer that Button added, since MeshRenderer is a Renderer.
        exit.renderera = exit.GetComponent<Renderer>();
        // Color is a struct, so each button holds its own copy of the same two colours.
        exit.highlightColor = start.highlightColor;
        exit.initColor = start.initColor;

        var intro = Make("IntroManager").AddComponent<IntroManager>();
        intro.titleSound = titleController.titleSound;
        intro.buttons = buttons;
        intro.title = title;
        intro.introMusic = Clip("intro music", 120f);
        intro.introLines = new[]
        {
            Line("Be good while we're away, we'll be back tonight.", ResponseCharacter.Human, "voice 1"),
            Line("And no mess in the bedroom this time!", ResponseCharacter.Human, "voice 2"),
            Line("Alone at home... Time to surprise them.", ResponseCharacter.Dog, null),
        };
    }

    static void Game()
    {
        Fade();
        Music();
        ResponseBox();

        var sfx = Make("SFX").AddComponent<SFXManager>();
        sfx.lockpick = Source(sfx.gameObject, "lockpick");
        sfx.pawGrab = Source(sfx.gameObject, "paw grab");
        sfx.pullOutInv = Source(sfx.gameObject, "pull out");
        sfx.putInInv = Source(sfx.gameObject, "put in");
        sfx.oof = Source(sfx.gameObject, "oof");
        sfx.ding = Source(sfx.gameObject, "ding");

        var quests = Make("QuestManager").AddComponent<QuestManager>();
        quests.tutorialBlocker = Make("TutorialBlocker");
        quests.fridgeLadder = Make("FridgeLadder", active: false);

        var dog = Make("Dog");
        dog.AddComponent<BoxCollider>();
        var agent = dog.AddComponent<NavMeshAgent>();
        var animation = dog.AddComponent<PlayerAnimationController>();
        animation.animator = dog.AddComponent<Animator>();
        var navigation = dog.AddComponent<PlayerNavigation>();
        navigation.animationController = animation;
        navigation.navMeshAgent = agent;
        var player = dog.AddComponent<PlayerController>();

        var ground = Make("Ground");
        // The 100 by 1 by 100 box is centred at y -0.5, so its top face lies at y 0 (-0.5 + 0.5).
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);

        var config = Make("Config").AddComponent<Config>();
        config.highlightMaterial = new Material { color = new Color(1f, 0.8f, 0f) };
        config.walls = Make("PawCamWalls", active: false);
        config.smallWalls = Make("SmallWalls");
        config.pawCamLight = Make("PawCamLight", active: false);
        config.player = dog;
        config.fridgeConfig = new PawCamConfig { cameraPos = new Vector3(5f, 2f, 3f), cameraRot = new Vector3(20f, 0f, 0f), cameraFov = 50f, closeDistance = 1.5f, farDistance = 2.5f };

        var mainCamera = Make("MainCamera");
        // The tag is what Camera.main matches. PawCamera and OutroCamera are never tagged, so
        // Camera.main can only be this camera, and only while it is active and enabled.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0f, 10f, -10f);
        // Pitched 45 degrees down from (0, 10, -10), the forward ray drops 10 while moving 10
        // forward, so the view centre is the origin.
        mainCamera.transform.localEulerAngles = new Vector3(45f, 0f, 0f);
        var camera = mainCamera.AddComponent<Camera>();
        // Orthographic, so ScreenPointToRay shifts the ray origin across the view and always casts
        // along forward.
        camera.orthographic = true;
        var cameraController = mainCamera.AddComponent<CameraController>();
        cameraController.camera = camera;
        cameraController.player = player;
        cameraController.followObject = dog.transform;
        cameraController.transitionSpeed = 4f;

        var pawCam = Make("PawCam").AddComponent<PawCam>();
        // The paw camera starts inactive under PawCam. The paw is its child, so the paw moves with
        // it.
        pawCam.pawCamera = Make("PawCamera", pawCam.transform, false).AddComponent<Camera>();
        var paw = Make("Paw", pawCam.pawCamera.transform);
        paw.tag = "Paw";
        var pawController = paw.AddComponent<PawController>();
        pawController.pawRigidbody = paw.AddComponent<Rigidbody>();
        pawController.pawCollider = paw.AddComponent<BoxCollider>();
        pawController.pawCamera = pawCam.pawCamera;
        pawController.snapRadius = 0.3f;
        pawCam.pawController = pawController;
        pawCam.paw = paw.transform;
        pawCam.player = dog;
        pawCam.wallColliders = Make("PawCamWallColliders", active: false);

        var canvas = Make("Canvas").AddComponent<Canvas>();
        // The same panel is later handed to OutroManager as its inventory.
        var inventoryPanel = Make("InventoryPanel", canvas.transform);
        var inventory = Make("InventoryManager").AddComponent<InventoryManager>();
        var ladderSpot = Make("LadderSpot");
        ladderSpot.AddComponent<Interactable>();
        inventory.ladderNavCarver = Make("LadderNavCarver", ladderSpot.transform);
        // Three slots, 90 wide, at x 860, 960 and 1060, leaving a 10-unit gap between neighbours.
        for (var i = 0; i < 3; i++)
        {
            var slot = Make("Slot " + i, inventoryPanel.transform, ui: true);
            slot.AddComponent<Image>();
            ((RectTransform)slot.transform).anchoredPosition = new Vector2(860f + 100f * i, 60f);
            ((RectTransform)slot.transform).sizeDelta = new Vector2(90f, 90f);
            var slotController = slot.AddComponent<InventoryItemUIController>();
            slotController.slotIndex = i;
            // The icon is made without ui, so its transform is a plain Transform.
            slotController.image = Make("Icon", slot.transform).AddComponent<Image>();
        }

        var tooltipManager = Make("TooltipManager").AddComponent<TooltipManager>();
        var tooltip = Make("Tooltip", canvas.transform, ui: true);
        // This cast relies on the tooltip having been made with ui: true just above.
        tooltipManager.tooltip = (RectTransform)tooltip.transform;
        tooltipManager.label = Make("Label", tooltip.transform).AddComponent<TextMeshProUGUI>();
        tooltipManager.border = Make("Border", tooltip.transform);
        tooltipManager.canvas = canvas;
        Make("EventSystem").AddComponent<EventSystem>();
        Make("PointerBlocker").AddComponent<PointerBlocker>();

        var anino = Make("Brada").AddComponent<AninoScript>();
        anino.audioSource = Source(anino.gameObject, "brada track", 120f);
        // AninoScript sets this source's volume to 0 in every Update while it is enabled, so the
        // track runs silently until that script is disabled.
        anino.audioSource.Play();

        var outro = Make("OutroManager").AddComponent<OutroManager>();
        outro.main = camera;
        // The outro camera starts inactive, so it cannot compete with the main camera before the
        // outro.
        outro.outro = Make("OutroCamera", active: false).AddComponent<Camera>();
        outro.pawCam = pawCam.gameObject;
        outro.walls = Make("HouseWalls");
        outro.walls2 = Make("OutroWalls", active: false);
        outro.player = dog;
        // A separate source on the outro object, with no clip set here.
        outro.audioSource = outro.gameObject.AddComponent<AudioSource>();
        outro.inventory = inventoryPanel;
        outro.invIcon = Make("InventoryIcon", canvas.transform);
        outro.outroMusic = Clip("outro music", 120f);
        outro.outroLines = new[]
        {
            Line("We're home! What is all this?", ResponseCharacter.Human, "voice 3"),
            Line("Lemonade and a cake, just for you.", ResponseCharacter.Dog, null),
        };
    }

    static void Fade()
    {
        var fade = Make("ScreenFade").AddComponent<ScreenFadeManager>();
        fade.fadeOverlay = Make("FadeOverlay", fade.transform).AddComponent<Image>();
        // Fade is the first thing every scene builds, and each scene gets a new ScreenFadeManager
        // with initAlpha 1.
        fade.initAlpha = 1f;
    }

    static void Music()
    {
        var music = Make("Music").AddComponent<BackgorundMusicManager>();
        music.audioSource = Source(music.gameObject, "music", 120f);
        music.audioSource.volume = 0.5f;
        music.audioSource.Play();
    }

    static void ResponseBox()
    {
        var manager = Make("ResponseManager").AddComponent<ResponseManager>();
        // The file is read from the program's folder each time Intro or Game is built. If it is
        // missing, File.ReadAllText throws FileNotFoundException out of Build before the root is
        // activated.
        manager.responsesFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Responses.txt")));
        manager.baseTriggerChance = 0.3f;
        var box = Make("ResponseUI").AddComponent<ResponseUIController>();
        box.rootObject = Make("ResponseBox", box.transform);
        // Text and Character sit under ResponseBox; the example program prints these two texts.
        box.textUI = Make("Text", box.rootObject.transform).AddComponent<TextMeshProUGUI>();
        box.characterUI = Make("Character", box.rootObject.transform).AddComponent<TextMeshProUGUI>();
        box.textSpeed = 0.03f;
        box.lingerTime = 2f;
        // The manager reaches the box through this field. The three portraits below are made under
        // the box's root object.
        manager.responseUIController = box;
        manager.dogImage = Make("DogPortrait", box.rootObject.transform);
        manager.humanImage = Make("HumanPortrait", box.rootObject.transform);
        manager.strangerImage = Make("StrangerPortrait", box.rootObject.transform);

        var bark = Make("BarkManager").AddComponent<BarkManager>();
        bark.audio = bark.gameObject.AddComponent<AudioSource>();
        // Two clips per manager, each of a different length.
        bark.clips = new List<AudioClip> { Clip("bark 1", 0.4f), Clip("bark 2", 0.6f) };
        var voice = Make("VoiceManager").AddComponent<VoiceManager>();
        voice.audio = voice.gameObject.AddComponent<AudioSource>();
        voice.clips = new List<AudioClip> { Clip("talk 1", 0.8f), Clip("talk 2", 1.2f) };
    }

    static GameObject Button(string name, Transform parent)
    {
        // Every button gets a collider and a renderer, which the exit button's renderera field
        // relies on.
        var button = Make(name, parent);
        button.AddComponent<BoxCollider>();
        button.AddComponent<MeshRenderer>();
        return button;
    }
}
