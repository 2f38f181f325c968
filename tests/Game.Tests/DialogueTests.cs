/*
 * Tests the response box in the Intro scene. They cover typing a line with its speaker's name,
 * portrait and sound, what happens to lines that arrive while one is showing, and how triggered
 * lines are picked from a category. The constructor loads the scene, runs one frame, and keeps the
 * ResponseManager singleton and its UI controller for every test. The inherited lines list records
 * each shown line as "[Speaker] text".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvizo;
using UnityEngine;
using Xunit;

public class DialogueTests : SceneTest
{
    readonly ResponseManager responses;
    readonly ResponseUIController box;

    public DialogueTests()
    {
        Load("Intro");
        Host.Frame();
        responses = Singleton<ResponseManager>.Instance;
        box = responses.responseUIController;
    }

    [Fact]
    public void ShowResponseTypesTheLineWithItsSpeakerThenHides()
    {
        var bark = Singleton<BarkManager>.Instance.audio;
        var voice = Singleton<VoiceManager>.Instance.audio;

        responses.ShowResponse("Woof, a line.", ResponseCharacter.Dog);
        Assert.Equal("Dog", box.characterUI.text);
        // Only the portrait of the speaking character is shown. A dog line plays the bark and not
        // the voice.
        Assert.True(responses.dogImage.activeSelf && !responses.humanImage.activeSelf && !responses.strangerImage.activeSelf);
        Assert.True(bark.isPlaying);
        Assert.False(voice.isPlaying);

        var typed = new List<string>();
        var start = Time.time;
        // The predicate is called once per step, so it also records each text the box passes
        // through.
        Host.RunUntil(() =>
        {
            typed.Add(box.textUI.text);
            return box.textUI.text == "Woof, a line.";
        });
        // One more character a tick, textSpeed seconds apart.
        Assert.Equal("Woof, a line.".Length + 1, typed.Distinct().Count());
        // Zip pairs each recorded text with the one before it. Each step adds at most one
        // character and keeps the earlier text as its start.
        Assert.All(typed.Skip(1).Zip(typed), x => Assert.True(x.First.Length - x.Second.Length <= 1 && x.First.StartsWith(x.Second)));
        // "Woof, a line." has 13 characters, so it takes 12 intervals between characters and 14
        // distinct texts counting the empty start. The upper bound allows a 13th interval plus a
        // little slack.
        Assert.InRange(Time.time - start, 12 * box.textSpeed, 13 * box.textSpeed + 0.05f);

        // The checks fall 0.1 s either side of lingerTime: the box is still up before it and
        // hidden after it.
        Host.RunSeconds(box.lingerTime - 0.1f);
        Assert.True(responses.Active && box.rootObject.activeSelf);
        Host.RunSeconds(0.2f);
        Assert.False(responses.Active || box.rootObject.activeSelf);

        // Waiting for the bark to end makes the later check that the bark is silent about the
        // human line alone.
        Host.RunUntil(() => !bark.isPlaying);
        responses.ShowResponse("Hello there.", ResponseCharacter.Human);
        Assert.Equal("Human", box.characterUI.text);
        Assert.True(responses.humanImage.activeSelf && !responses.dogImage.activeSelf);
        Assert.True(voice.isPlaying && !bark.isPlaying);

        responses.Clear();
        Host.RunUntil(() => !voice.isPlaying);
        // A phone line shows the stranger portrait and plays neither the voice nor the bark.
        responses.ShowResponse("Ring ring.", ResponseCharacter.Phone);
        Assert.True(responses.strangerImage.activeSelf);
        Assert.False(voice.isPlaying || bark.isPlaying);
    }

    [Fact]
    public void QueuedLinesWaitAndOthersAreDropped()
    {
        responses.ShowResponse("First.");
        // Passing false drops this line while another is showing; passing true queues it. "First."
        // takes the Dog speaker when no character is given.
        responses.ShowResponse("Dropped.", ResponseCharacter.Dog, false);
        responses.ShowResponse("Queued.", ResponseCharacter.Human, true);

        Assert.True(RunUntil(() => lines.Count == 2));
        Assert.True(RunUntil(() => !responses.Active));
        Assert.Equal(new[] { "[Dog] First.", "[Human] Queued." }, lines);
    }

    [Fact]
    public void TriggerResponseShowsUnseenLinesFirstThenByChance()
    {
        // The file has one line for every category.
        foreach (ResponseCategoryType type in Enum.GetValues(typeof(ResponseCategoryType)))
        {
            // Each category holds exactly one line, so Generic has three after the two additions.
            Assert.Single(responses.responses[type].responses);
        }
        var generic = responses.responses[ResponseCategoryType.Generic];
        generic.responses.Add(new Response { text = "Second." });
        generic.responses.Add(new Response { text = "Third." });

        string Trigger(float? chance)
        {
            responses.Clear();
            // Each trial clears the box, triggers a Dog line from Generic and waits a second. A
            // null result means no line was shown.
            responses.TriggerResponse(chance, ResponseCharacter.Dog, false, ResponseCategoryType.Generic);
            Host.RunSeconds(1f);
            return responses.Active ? box.textUI.text : null;
        }

        // Every line once, even at chance 0; then none at 0, always at 1.
        var firstRound = new[] { Trigger(0f), Trigger(0f), Trigger(0f) };
        // The three lines appear once each, in any order, even at chance 0.
        Assert.Equal(generic.responses.Select(x => x.text).OrderBy(x => x), firstRound.OrderBy(x => x));
        Assert.Null(Trigger(0f));
        Assert.NotNull(Trigger(1f));

        // Null takes baseTriggerChance, 0.3.
        var shown = Enumerable.Range(0, 200).Count(x => Trigger(null) != null);
        // At 0.3 over 200 trials, about 60 lines are expected, with a standard deviation near 6.5,
        // so 40 to 80 is roughly three deviations either way.
        Assert.InRange(shown, 40, 80);
    }
}
