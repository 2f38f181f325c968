/*
 * Tracks a glass as it goes from empty to water to lemonade when trigger colliders touch it. Water
 * is taken only from a clean WaterController that has no poop. A Lemon then consumes the lemon,
 * recolors every listed renderer and updates the Item's sprite and name. Both steps set
 * QuestManager flags that feed its hints and TableQuestTrigger.
 */
using UnityEngine;
using Jalvizo;

public class GlassController : MonoBehaviour
{
    public bool         hasWater;
    public bool         hasLemonade;
    public WaterController waterController;
    public GameObject   water;
    public Renderer[]   renderers;
    public Color        lemonadeColor;
    public Sprite       waterIcon;
    public Sprite       lemonadeIcon;
    public Item         item;

    private void OnTriggerEnter(Collider collider)
    {
        // Water only counts while the source is clean and has no poop, and not once it is lemonade.
        if (!hasLemonade && collider.tag == "Water" && waterController.isClean && !waterController.hasPoop)
        {
            hasWater = true;
            water.SetActive(true);
            item.sprite = waterIcon;
            item.itemName = "Glass with water";
            Singleton<ResponseManager>.Instance.ShowResponse("Fresh and mineral-y, right from the spring! Now for the lemons..", ResponseCharacter.Dog, true);
            Singleton<QuestManager>.Instance.waterGained = true;
        }

        // Requires water already in the glass; once hasLemonade is true neither block runs again,
        // so a second lemon is ignored.
        if (!hasLemonade && hasWater && collider.tag == "Lemon")
        {
            hasLemonade = true;
            Singleton<ResponseManager>.Instance.ShowResponse("And so a quality \"lemon\"ade was born..", ResponseCharacter.Dog, true);
            Singleton<QuestManager>.Instance.lemonadeMade = true;

            collider.gameObject.SetActive(false);
            Singleton<InventoryManager>.Instance.heldItem = null;
            item.sprite = lemonadeIcon;

            foreach (var r in renderers)
            {
                // Reading Renderer.material gives each renderer its own material instance, so only
                // this glass is tinted.
                r.material.color = lemonadeColor;
                item.itemName = "Glass with lemonade";
            }
        }
    }
}
