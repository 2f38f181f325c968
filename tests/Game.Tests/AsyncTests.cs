/*
 * Runs the async and coroutine helpers against the host frame loop: a screen fade awaited until
 * its overlay is opaque, awaiters for the next frame, a span of seconds and a condition, a
 * component copying another transform, float margins, and a hop to a background thread and back.
 * Every test drives the same static Host and its clock. The assembly attribute keeps xUnit from
 * running tests in parallel, so two tests never step that one host at once.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using Jalvizo;
using UnityAsyncAwaitUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AsyncTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each fact, so this reset runs before every
    /// test.
    /// </summary>
    public AsyncTests()
    {
        Host.Reset();
    }

    [Fact]
    public void FadeResumesOnlyOnceTheOverlayIsBlack()
    {
        var overlay = new GameObject("Overlay").AddComponent<Image>();
        var fadeObject = new GameObject("Fade");
        // The fields are set while the object is inactive, so they are in place before activation,
        // which is when Unity would first call the component's Awake and OnEnable.
        fadeObject.SetActive(false);
        var fade = fadeObject.AddComponent<ScreenFadeManager>();
        fade.fadeOverlay = overlay;
        fade.fadeSpeed = 2f;
        fadeObject.SetActive(true);
        // One frame passes before the await, so the fade has started up first.
        Host.Frame();

        var resumed = false;
        // An async void local function runs synchronously up to its first unfinished await and
        // then returns; the flag is set later by the continuation, which the loop below watches
        // for.
        async void FadeOut()
        {
            await fade.SetTargetAlpha(1f);
            resumed = true;
        }
        FadeOut();

        var lastAlpha = overlay.color.a;
        for (var i = 0; i < 120 && !resumed; i++)
        {
            // The alpha is clamped here and in the final check, so a raw alpha above 1 still
            // counts as opaque.
            Assert.True(Mathf.Clamp01(overlay.color.a) < 1f);
            Host.Frame();
            // The alpha must rise in every frame, unless this was the frame in which the await
            // resumed.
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
            // The start time was read before this wait, so the half-second check below also counts
            // this one frame.
            await Awaiters.NextFrame;
            steps.Add("next frame");
            await Awaiters.Seconds(0.5f);
            Assert.True(Time.time - start >= 0.5f);
            steps.Add("seconds");
            await Awaiters.Until(() => open);
            steps.Add("until");
        }
        Wait();

        // Nothing has resumed yet, so no awaiter completes inside the call that started it.
        Assert.Empty(steps);
        Host.Frame();
        Assert.Equal(new[] { "next frame" }, steps);
        // After 0.4 s the seconds wait is still pending. After a further 0.2 s (0.6 s in all) it
        // has passed 0.5 s and resumed.
        Host.RunSeconds(0.4f);
        Assert.Single(steps);
        Host.RunSeconds(0.2f);
        Assert.Equal(2, steps.Count);
        // Because the condition is still false, the Until wait stays pending through a whole
        // second.
        Host.RunSeconds(1f);
        Assert.Equal(2, steps.Count);
        open = true;
        Host.Frame();
        Assert.Equal("until", steps[2]);
    }

    [Fact]
    public void MimicTransformFollowsAndFloatComparesWithinMargins()
    {
        var target = new GameObject("Target").transform;
        new GameObject("Follower").AddComponent<MimicTransform>().target = target;
        target.position = new Vector3(1f, 2f, 3f);
        target.eulerAngles = new Vector3(0f, 90f, 0f);
        Host.Frame();
        var follower = UnityEngine.Object.FindObjectOfType<MimicTransform>().transform;
        // Comparing the printed forms tolerates float differences too small to show in them.
        Assert.Equal(target.position.ToString(), follower.position.ToString());
        Assert.Equal(target.eulerAngles.ToString(), follower.eulerAngles.ToString());

        // 0.50000006f is the next float above 0.5 and 1.0000001f the next above 1, so the margin
        // lies between about 6e-8 and 1.2e-7.
        Assert.True(Float.Equals(0.5f, 0.50000006f));
        Assert.False(Float.Equals(1f, 1.0000001f));
        // Per component, an offset of 0.00005 passes and 0.00007 fails.
        Assert.True(Float.VectorEquals(Vector3.zero, new Vector3(0.00005f, 0.00005f, 0.00005f)));
        Assert.False(Float.VectorEquals(Vector3.zero, new Vector3(0.00007f, 0.00007f, 0.00007f)));
    }

    [Fact]
    public void TasksAndThreadsMeetTheFrameLoop()
    {
        int? background = null, back = null;
        async void Hop()
        {
            await new WaitForBackgroundThread();
            background = Thread.CurrentThread.ManagedThreadId;
            await Awaiters.NextFrame;
            back = Thread.CurrentThread.ManagedThreadId;
        }
        Host.Frame();
        Hop();
        // At most 10000 frames with 1 ms sleeps, which gives the background continuation time to
        // run before the frame that brings it back.
        for (var i = 0; i < 10000 && back == null; i++)
        {
            Thread.Sleep(1);
            Host.Frame();
        }
        Assert.NotEqual(SyncContextUtil.UnityThreadId, background);
        Assert.Equal(SyncContextUtil.UnityThreadId, back);

        var task = new TaskCompletionSource<string>();
        var done = false;
        IEnumerator Run(Task waited)
        {
            yield return waited.AsIEnumerator();
            done = true;
        }
        AsyncCoroutineRunner.Instance.StartCoroutine(Run(task.Task));
        Host.RunSeconds(0.5f);
        Assert.False(done);
        task.SetResult("cake");
        Host.Frame();
        Assert.True(done);

        // On a completed Task<string>, the first MoveNext gives the task's result as Current.
        var result = task.Task.AsIEnumerator();
        Assert.True(result.MoveNext());
        Assert.Equal("cake", result.Current);

        // A faulted task's own exception ends the coroutine waiting on it.
        done = false;
        // The exception comes out of StartCoroutine itself, so the coroutine's first step runs
        // inside that call.
        Assert.Throws<TimeoutException>(() => AsyncCoroutineRunner.Instance.StartCoroutine(Run(Task.FromException(new TimeoutException()))));
        Host.Frame();
        Assert.False(done);
    }
}
