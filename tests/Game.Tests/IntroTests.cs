/*
 * Tests the flow between scenes. The logo fades into Intro, the title buttons appear after the
 * fade and answer the mouse, Start plays the intro lines before loading Game, and the outro plays
 * its lines before returning to Intro. The inherited loaded and lines lists record each scene
 * loaded and each line shown, in order.
 */
using System.Linq;
using Jalvizo;
using UnityEngine;
using Xunit;

public class IntroTests : SceneTest
{
    [Fact]
    public void LogoFadesToBlackThenLoadsTheIntro()
    {
        Load("Logo");
        var overlay = Singleton<ScreenFadeManager>.Instance.fadeOverlay;

        // At 1.9 s only the logo scene is loaded and its overlay is still clear.
        Host.RunSeconds(1.9f);
        Assert.Equal(new[] { "Logo" }, loaded);
        Assert.Equal(0f, Mathf.Clamp01(overlay.color.a));

        // The second argument bounds how long the wait may run. When Intro loads, the raw alpha
        // has already reached 1.
        Assert.True(Host.RunUntil(() => loaded.Count == 2, 30));
        Assert.Equal("Intro", loaded[1]);
        Assert.True(overlay.color.a >= 1f);
    }

    [Fact]
    public void TitleButtonsShowAfterTheFadeAndAnswerTheMouse()
    {
        Load("Intro");
        var start = Object.FindObjectOfType<IntroStartButtonController>();
        var exit = Object.FindObjectOfType<IntroExitButtonController>();
        var title = Object.FindObjectOfType<TitleController>();
        var fade = Singleton<ScreenFadeManager>.Instance;

        Host.Frame();
        // The buttons stay hidden for as long as the fade is active.
        while (fade.active)
        {
            Assert.False(start.gameObject.activeSelf || exit.gameObject.activeSelf);
            Host.Frame();
        }
        Assert.True(Host.RunUntil(() => start.gameObject.activeSelf && exit.gameObject.activeSelf, 2));

        // Both buttons are checked against the start button's colours, so the exit button must use
        // the same highlight and normal colours.
        foreach (var button in new[] { start.gameObject, exit.gameObject })
        {
            var renderer = button.GetComponent<Renderer>();
            button.SendMessage("OnMouseEnter");
            Host.Frame();
            Assert.Equal(start.highlightColor, renderer.material.color);
            button.SendMessage("OnMouseExit");
            Host.Frame();
            Assert.Equal(start.initColor, renderer.material.color);
        }

        Assert.False(title.titleSound.isPlaying);
        title.gameObject.SendMessage("OnMouseEnter");
        // The mouse is over the title when the button is pressed, and that frame starts the title
        // sound.
        Host.PressMouseButton(0);
        Host.Frame();
        Assert.True(title.titleSound.isPlaying);
        title.gameObject.SendMessage("OnMouseExit");

        var quit = false;
        // A click on the exit button raises Application.quitting.
        Application.quitting += () => quit = true;
        exit.gameObject.SendMessage("OnMouseEnter");
        Host.PressMouseButton(0);
        Host.Frame();
        Assert.True(quit);
    }

    [Fact]
    public void StartPlaysTheIntroLinesThenLoadsTheGame()
    {
        Load("Intro");
        var start = Object.FindObjectOfType<IntroStartButtonController>();
        var intro = Singleton<IntroManager>.Instance;
        var music = Singleton<BackgorundMusicManager>.Instance.audioSource;
        var fade = Singleton<ScreenFadeManager>.Instance;
        Host.Frame();
        Host.RunUntil(() => start.gameObject.activeSelf);

        // A second click does nothing.
        start.gameObject.SendMessage("OnMouseEnter");
        Host.PressMouseButton(0);
        Host.Frame();
        Host.PressMouseButton(0);
        // Once the title is hidden, the buttons are hidden too and the overlay is fully opaque.
        Assert.True(RunUntil(() => !intro.title.activeSelf));
        Assert.False(intro.buttons.activeSelf);
        Assert.Equal(1f, Mathf.Clamp01(fade.fadeOverlay.color.a));

        Assert.True(RunUntil(() => lines.Count == 1));
        Assert.Same(intro.introMusic, music.clip);
        // The title sound source plays each line's voice clip.
        Assert.Same(intro.introLines[0].audioClip, intro.titleSound.clip);
        Assert.True(intro.titleSound.isPlaying);

        // Space clears the line at once, and the next one starts in the same frame.
        Host.PressKey(KeyCode.Space);
        Host.Frame();
        Assert.Same(intro.introLines[1].audioClip, intro.titleSound.clip);

        Assert.True(RunUntil(() => loaded.Contains("Game")));
        // Every intro line is shown in order, in the "[character] text" form, before Game loads.
        Assert.Equal(intro.introLines.Select(x => "[" + x.character + "] " + x.text), lines);
    }

    [Fact]
    public void OutroShowsItsLinesThenReturnsToTheIntro()
    {
        Load("Game");
        Host.RunSeconds(1f);
        var outro = Singleton<OutroManager>.Instance;
        var music = Singleton<BackgorundMusicManager>.Instance.audioSource;

        outro.StartOutro();
        Assert.True(RunUntil(() => lines.Count == 1));
        // The outro swaps the walls, hides the main view, the player and the paw camera, and shows
        // its own view.
        Assert.True(outro.walls2.activeSelf && outro.outro.gameObject.activeSelf);
        Assert.False(outro.walls.activeSelf || outro.main.gameObject.activeSelf || outro.player.activeSelf || outro.pawCam.activeSelf);
        Assert.Same(outro.outroMusic, music.clip);

        Assert.True(RunUntil(() => loaded.Contains("Intro")));
        Assert.Equal(outro.outroLines.Select(x => "[" + x.character + "] " + x.text), lines);
    }
}
