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
            var line = "[" + box?.characterUI.text + "] " + box?.textUI.text;
            if (box != null && box.active && box.IsInvoking("Hide") && (lines.Count == 0 || lines[^1] != line))
            {
                lines.Add(line);
            }
            return condition();
        }, maxFrames);
    }
}
