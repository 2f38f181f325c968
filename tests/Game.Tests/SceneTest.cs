using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts each test from nothing; a scene the game loads is built as the example builds it.
/// </summary>
public abstract class SceneTest
{
    protected readonly List<string> loaded = new List<string>();
    protected readonly List<string> lines = new List<string>();
    bool lineUp;

    protected SceneTest()
    {
        Host.Reset();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            loaded.Add(scene.name);
            Scenes.Build(scene.name);
        };
    }

    protected static void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        Host.Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds, noting as "[speaker] text" each line the response
    /// box shows whole.
    /// </summary>
    protected bool RunUntil(Func<bool> condition, int maxFrames = 6000)
    {
        return Host.RunUntil(() =>
        {
            var box = UnityEngine.Object.FindObjectOfType<ResponseUIController>();
            var shown = box != null && box.active && box.IsInvoking("Hide");
            if (shown && !lineUp)
            {
                lines.Add("[" + box.characterUI.text + "] " + box.textUI.text);
            }
            lineUp = shown;
            return condition();
        }, maxFrames);
    }
}

/// <summary>
/// Starts in the Game scene once its fade is done; adds the objects a test needs.
/// </summary>
public abstract class GameTest : SceneTest
{
    protected readonly ResponseManager responses;
    protected readonly InventoryManager inventory;
    protected readonly QuestManager quests;

    protected GameTest()
    {
        Load("Game");
        Host.RunSeconds(1f);
        responses = Jalvizo.Singleton<ResponseManager>.Instance;
        inventory = Jalvizo.Singleton<InventoryManager>.Instance;
        quests = Jalvizo.Singleton<QuestManager>.Instance;
    }

    /// <summary>
    /// An inactive object with a box collider and a renderer, for the test to finish and activate.
    /// </summary>
    protected static GameObject Thing(string name, string tag = "Untagged", Vector3 position = default, Transform parent = null)
    {
        var thing = Scenes.Make(name, parent, false);
        thing.tag = tag;
        thing.transform.position = position;
        thing.AddComponent<BoxCollider>();
        thing.AddComponent<MeshRenderer>();
        return thing;
    }

    protected static Item MakeItem(string tag, bool allowInOverworld = true, Vector3 position = default)
    {
        var thing = Thing(tag, tag, position);
        var item = thing.AddComponent<Item>();
        item.itemName = tag;
        item.sprite = new Sprite();
        item.allowInOverworld = allowInOverworld;
        thing.AddComponent<Grabbable>().target = thing.AddComponent<Rigidbody>();
        thing.SetActive(true);
        return item;
    }

    protected static Interactable MakeInteractable(string tag)
    {
        var interactable = Thing(tag, tag).AddComponent<Interactable>();
        interactable.aaa = interactable.GetComponent<MeshRenderer>();
        interactable.gameObject.SetActive(true);
        return interactable;
    }

    /// <summary>
    /// The next line the response box shows whole within a few seconds, or null.
    /// </summary>
    protected string NextLine()
    {
        var count = lines.Count;
        return RunUntil(() => lines.Count > count, 300) ? lines[^1] : null;
    }
}
