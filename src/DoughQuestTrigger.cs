/*
 * When the dog bowl enters this trigger, shows the dough inside it and switches this trigger
 * object off so it cannot fire again. It also relabels the bowl item with the new sprite and name.
 */
using UnityEngine;
using Jalvizo;

public class DoughQuestTrigger : MonoBehaviour
{
    public GameObject doughInBowl;
    public Item dogBowl;
    public Sprite sprite;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "DogBowl")
        {
            doughInBowl.SetActive(true);
            gameObject.SetActive(false);

            dogBowl.sprite          = sprite;
            dogBowl.itemName        = "Bowl with dough";

            Singleton<ResponseManager>.Instance.ShowResponse("Filled to the brim.. excellent bubbly complexity!", ResponseCharacter.Dog, true);
        }
    }
}
