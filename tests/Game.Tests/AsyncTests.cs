using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AsyncTests
{
    public AsyncTests()
    {
        Host.Reset();
    }

    [Fact]
    public void FadeResumesOnlyOnceTheOverlayIsBlack()
    {
        var overlay = new GameObject("Overlay").AddComponent<Image>();
        var fadeObject = new GameObject("Fade");
        fadeObject.SetActive(false);
        var fade = fadeObject.AddComponent<ScreenFadeManager>();
        fade.fadeOverlay = overlay;
        fade.fadeSpeed = 2f;
        fadeObject.SetActive(true);
        Host.Frame();

        var resumed = false;
        async void FadeOut()
        {
            await fade.SetTargetAlpha(1f);
            resumed = true;
        }
        FadeOut();

        var lastAlpha = overlay.color.a;
        for (var i = 0; i < 120 && !resumed; i++)
        {
            Assert.True(Mathf.Clamp01(overlay.color.a) < 1f);
            Host.Frame();
            Assert.True(overlay.color.a > lastAlpha || resumed);
            lastAlpha = overlay.color.a;
        }
        Assert.True(resumed);
        Assert.Equal(1f, Mathf.Clamp01(overlay.color.a));
        // Two a second: half a second of frames, give or take the frames the waits take.
        Assert.InRange(Time.time, 0.5f, 0.6f);
    }

    [Fact]
    public void AwaitersResumeOnTheirFrame()
    {
        var steps = new System.Collections.Generic.List<string>();
        var open = false;
        Host.Frame();
        async void Wait()
        {
            var start = Time.time;
            await Awaiters.NextFrame;
            steps.Add("next frame");
            await Awaiters.Seconds(0.5f);
            Assert.True(Time.time - start >= 0.5f);
            steps.Add("seconds");
            await Awaiters.Until(() => open);
            steps.Add("until");
        }
        Wait();

        Assert.Empty(steps);
        Host.Frame();
        Assert.Equal(new[] { "next frame" }, steps);
        Host.RunSeconds(0.4f);
        Assert.Single(steps);
        Host.RunSeconds(0.2f);
        Assert.Equal(2, steps.Count);
        Host.RunSeconds(1f);
        Assert.Equal(2, steps.Count);
        open = true;
        Host.Frame();
        Assert.Equal("until", steps[2]);
    }
}
