/*
 * Holds the quest progress flags that the quest scripts set and raises TutorialFinished when the
 * bedroom tutorial ends. Every 60 seconds it gives the dog a random hint chosen from those flags.
 * Hints stop once the table sets finished, and a minute with no matching hint passes silently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalvizo;

public class QuestManager : Singleton<QuestManager>
{
    public GameObject tutorialBlocker;
    public GameObject fridgeLadder;

    /// <summary>
    /// Subscribers such as BedroomHints switch themselves off when it fires.
    /// </summary>
    public event Action TutorialFinished;

    public bool BedroomCleaned          = false;
    public bool toiletCleaned           = false;
    public bool waterGained             = false;
    public bool lemonsGained            = false;
    public bool lemonadeMade            = false;
    public bool ladderGained            = false;
    public bool ladderPlaced            = false;
    public bool milkGained              = false;
    public bool flourGained             = false;
    public bool birdCagePicked          = false;
    public bool birdCageSeen            = false;
    public bool doughMade               = false;
    public bool doughBowlGained         = false;
    public bool cakeGained              = false;
    public bool finished                = false;

    private void Start()
    {
        // The first hint comes after 60 seconds, then one every 60 seconds; the method is found by
        // name, so renaming ShowHint stops the hints.
        InvokeRepeating("ShowHint", 60, 60);
    }

    public void FinishTutorial()
    {
        // Raised before the flag is set, so handlers still see BedroomCleaned as false.
        TutorialFinished?.Invoke();
        tutorialBlocker.SetActive(false);

        BedroomCleaned = true;
    }

    private void ShowHint()
    {
        if (finished)
        {
            return;
        }

        // Every hint that applies is collected and one is picked: at the very start the ladder,
        // water, milk and flour hints apply, each with a one-in-four chance.
        var hints = new List<string>();

        // ladder stuff
        if (!ladderPlaced)
        {
            if (!ladderGained)
            {
                hints.Add("I should look for something to be able to reach the fridge shelves");
            }
            else
            {
                hints.Add("I should set the ladder up near the fridge");
            }
        }
        else if (!birdCagePicked)
        {
            hints.Add("No eggs in the fridge, I should think about some other way to get some.");
        }

        // lemonade stuff
        if (!waterGained)
        {
            hints.Add("I should find a source of clean water for the lemonade");
        }
        else
        {
            // The lemon hints also wait for toiletCleaned, not only for water.
            if (toiletCleaned && !lemonsGained && !lemonadeMade)
            {
                hints.Add("I should find some lemons.. or something similar enough");
                hints.Add("I should check the plants around the house");
            }
        }

        if (lemonsGained && !lemonadeMade)
        {
            hints.Add("I should put the lemons in the water");
        }

        // cake stuff
        if (!milkGained)
        {
            hints.Add("I should look for the milk in the fridge. I think my human has some in there.");
        }

        if (milkGained && !birdCagePicked)
        {
            hints.Add("I should find the bird cage");
        }

        if (birdCageSeen && !birdCagePicked)
        {
            hints.Add("I think I saw a toolbox in the garage");
        }

        if (!flourGained)
        {
            hints.Add("I think we have something flour-like in the bathroom");
        }

        if (flourGained && milkGained && birdCagePicked && !doughMade)
        {
            hints.Add("I need to mix the ingredients somehow. What spins fast enough and would do the job I wonder..");
        }

        if (doughMade && doughBowlGained && !cakeGained)
        {
            hints.Add("I think my bowls in the living room");
        }

        if (cakeGained && lemonadeMade)
        {
            hints.Add("I should put both the items onto the bar table to be ready for the humans return");
        }

        if (hints.Count == 0)
        {
            return;
        }

        // The int overload of Random.Range excludes the maximum, so any index from 0 to Count - 1
        // can be picked.
        var hintInt = UnityEngine.Random.Range(0, hints.Count);
        ShowResponse(hints[hintInt]);
    }

    private void ShowResponse(string text)
    {
        Singleton<ResponseManager>.Instance.ShowResponse(text, ResponseCharacter.Dog, true);
    }
}
