/*
 * Tells OvenButtonScript whether the dough-filled bowl sits inside the oven. When baking ends, it
 * swaps the bowl for the cake at the bowl's position and marks the cake gained in QuestManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Jalvizo;

public class OvenQuestScript : MonoBehaviour
{
    public bool bowl;
    public GameObject bowlObject;
    public GameObject doughInBowlObject;
    public GameObject cakeObject;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "DogBowl" && doughInBowlObject.activeSelf)
        {
            bowl = true;
            Singleton<ResponseManager>.Instance.ShowResponse("Should I start a bakery?! I seem to a be a natural..", ResponseCharacter.Dog, true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        // Any exit of the bowl clears the flag, even if the bowl entered without dough.
        if (collider.tag == "DogBowl")
        {
            bowl = false;
        }
    }

    public void CookComplete()
    {
        bowlObject.SetActive(false);
        cakeObject.SetActive(true);
        Singleton<QuestManager>.Instance.cakeGained = true;
        cakeObject.transform.position = bowlObject.transform.position;
    }
}
