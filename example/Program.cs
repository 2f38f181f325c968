using System;
using System.Diagnostics;
using System.Threading;
using Jalvizo;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the host's part: loads the scenes the game asks for, runs 60 frames a second, and clicks
// Start once it shows. Prints each scene loaded and each line the response box shows.
float? gameStarted = null;
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine("[scene] " + scene.name);
    Scenes.Build(scene.name);
    if (scene.name == "Game")
    {
        gameStarted = Time.time;
    }
};
SceneManager.LoadScene("Logo");

var clock = Stopwatch.StartNew();
var clicked = false;
string shown = null;
while (gameStarted == null || Time.time < gameStarted + 3f)
{
    Host.Frame(1f / 60f);

    var start = UnityEngine.Object.FindObjectOfType<IntroStartButtonController>();
    if (!clicked && start != null && !Singleton<ScreenFadeManager>.Instance.active)
    {
        start.gameObject.SendMessage("OnMouseEnter");
        Host.PressMouseButton(0);
        clicked = true;
    }

    // A line is shown whole once it has been typed out and waits to hide.
    var box = UnityEngine.Object.FindObjectOfType<ResponseUIController>();
    if (box != null && box.active && box.IsInvoking("Hide") && box.textUI.text != shown)
    {
        shown = box.textUI.text;
        Console.WriteLine("[" + box.characterUI.text + "] " + shown);
    }

    var wait = TimeSpan.FromSeconds(Time.time) - clock.Elapsed;
    if (wait > TimeSpan.Zero)
    {
        Thread.Sleep(wait);
    }
}
