/*
 * Tracks which ingredients are inside the machine's trigger volume and announces once when all
 * three are in. On WashComplete it swaps them for dough and sets the quest flags.
 */
using UnityEngine;

public class WashingMachineQuestScript : MonoBehaviour
{
    public bool WashReady => flour && eggs && milk;

    public bool flour = false;
    public bool eggs = false;
    public bool milk = false;

    public GameObject flourObject;
    public GameObject eggsObject;
    public GameObject milkObject;
    public GameObject doughObject;

    /// <summary>
    /// Never reset, so the ready message plays only once even if an ingredient is taken out and put
    /// back.
    /// </summary>
    private bool seenResponse = false;

    private void Update()
    {
        if (WashReady && !seenResponse)
        {
            Jalvizo.Singleton<ResponseManager>.Instance.ShowResponse("One cake mix coming right up!", ResponseCharacter.Dog, true);
            seenResponse = true;
        }
    }

    /// <summary>
    /// Each ingredient is a flag, not a count, so if two colliders with the same tag are inside,
    /// the first to leave clears it.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Flour")
        {
            flour = true;
        }
        if (collider.tag == "Eggs")
        {
            eggs = true;
        }
        if (collider.tag == "Milk")
        {
            milk = true;
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Flour")
        {
            flour = false;
        }
        if (collider.tag == "Eggs")
        {
            eggs = false;
        }
        if (collider.tag == "Milk")
        {
            milk = false;
        }
    }
    public void WashComplete()
    {
        flourObject.SetActive(false);
        eggsObject.SetActive(false);
        milkObject.SetActive(false);
        doughObject.SetActive(true);
        Jalvizo.Singleton<QuestManager>.Instance.doughMade = true;
        // Queued, so it waits for any response still showing.
        Jalvizo.Singleton<ResponseManager>.Instance.ShowResponse("I need something to put it in.. a bowl of some kind?", ResponseCharacter.Dog, true);
        Jalvizo.Singleton<QuestManager>.Instance.doughBowlGained = true;
    }
}
