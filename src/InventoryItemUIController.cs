/*
 * One inventory slot in the UI that mirrors the item stored at slotIndex through
 * InventoryManager.SlotChanged, showing its sprite or hiding the image when the slot is empty.
 * While hovered, it forwards left clicks to SlotClicked and shows the item's name as a tooltip.
 */
using Jalvizo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItemUIController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public int slotIndex;

    bool mouse_over = false;
    public Image image;

    Item item;

    void Awake()
    {
        Singleton<InventoryManager>.Instance.SlotChanged += UpdateSlot;
        image.gameObject.SetActive(false);
    }

    void Update()
    {
        if(mouse_over)
        {
            if(Input.GetMouseButtonDown(0))
            {
                Singleton<InventoryManager>.Instance.SlotClicked(slotIndex);
            }

            if(item != null)
            {
                Singleton<TooltipManager>.Instance.SetText(item.itemName, false);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouse_over = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouse_over = false;
    }

    void UpdateSlot(int index, Item newItem)
    {
        // Every slot gets every SlotChanged event, so each filters on its own index; slotIndex
        // must be 0 to 2 to match InventoryManager's three-slot array.
        if (index != slotIndex) return;

        this.item = newItem;

        if (newItem == null)
        {
            image.gameObject.SetActive(false);
        }
        else
        {
            image.gameObject.SetActive(true);
            image.sprite = newItem.sprite;
        }
    }
}
