/*
 * Hides each tutorial item dropped into this trigger and counts it, and once four have gone in,
 * finishes the tutorial through QuestManager.
 */
using UnityEngine;
using UnityEngine.AI;
using Jalvizo;

public class DrawerQuestScript : MonoBehaviour
{
    public int consumedItems;

    private void OnTriggerEnter(Collider collider)
    {
        var item = collider.GetComponent<Item>();

        if (item != null && item.isTutorialItem)
        {
            consumedItems++;
            item.gameObject.SetActive(false);
            Singleton<InventoryManager>.Instance.heldItem = null;
        }
    }

    private void Update()
    {
        // The count must be exactly four, or Space must be pressed in the editor; BedroomCleaned,
        // which FinishTutorial sets, lets this pass only once.
        if (consumedItems == 4 || (Application.isEditor && Input.GetKeyDown(KeyCode.Space)))
        {
            if (!Singleton<QuestManager>.Instance.BedroomCleaned)
            {
                Singleton<QuestManager>.Instance.FinishTutorial();
                Singleton<ResponseManager>.Instance.ShowResponse("Out of sight, out of mind!", ResponseCharacter.Dog, true);
            }
        }
    }
}
