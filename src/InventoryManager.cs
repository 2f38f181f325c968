/*
 * Holds three inventory slots and the one carried item, and moves items between them when a slot
 * is clicked. SlotClicked first reacts to certain item tags with quest flags, dog lines and music
 * changes. It then stores, takes out or swaps items, raising SlotChanged so the slot UIs redraw.
 * PickupItem sends a new item through the same click path. The HeldItem setter shows, hides and
 * snaps items to the paw only while PawCam is active; otherwise it just stores the reference.
 */
using System;
using Jalvizo;
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : Singleton<InventoryManager>
{
    public event Action<int, Item> SlotChanged;

    Item[] items;

    public Item heldItem;

    public GameObject ladderNavCarver;
    public float baseVolume;

    /// <summary>
    /// Writes through this property update the paw; direct writes to the heldItem field skip that.
    /// </summary>
    public Item HeldItem
    {
        get
        {
            return heldItem;
        }

        set
        {
            if (Singleton<PawCam>.Instance.IsActive)
            {
                if (heldItem != null)
                {
                    heldItem.gameObject.SetActive(false);

                    if (value == null)
                    {
                        Singleton<PawController>.Instance.Unsnap();
                    }
                }
                
                if (value != null)
                {
                    value.gameObject.SetActive(true);
                    Singleton<PawController>.Instance.SnapItem(value);
                }
            }

            heldItem = value;
        }
    }

    void Start()
    {
        baseVolume = Singleton<BackgorundMusicManager>.Instance.audioSource.volume;
        items = new Item[3];
    }

    void Update()
    {
        if (heldItem != null && !Singleton<PawCam>.Instance.IsActive)
        {
            Singleton<TooltipManager>.Instance.SetText(heldItem.itemName, true);
        }
    }

    public void SlotClicked(int index)
    {
        Item itemInSlot = items[index];

        if (Singleton<CameraController>.Instance.Transitioning) return;

        // return for nothing-has-happened
        if (itemInSlot == null && HeldItem == null) return;

        // ladder exception
        if (heldItem != null && itemInSlot != null && itemInSlot.tag == "Ladder") { return; }

        // The tag checks from here down run before any move, and they run even when the overworld
        // check below then refuses the move; most of them test the held item, which is about to
        // enter the slot.
        if (HeldItem != null && heldItem.tag == "Screwdriver")
        {
            Singleton<ResponseManager>.Instance.ShowResponse("Bird cage here I come! The locks got no chance..", ResponseCharacter.Dog, true);
        }

        if (heldItem != null && heldItem.tag == "Lemon")
        {
            Singleton<QuestManager>.Instance.lemonsGained = true;
        }

        if (heldItem != null && heldItem.tag == "Flour")
        {
            Singleton<ResponseManager>.Instance.ShowResponse("White - check.. powder - check... good enough for me! And it smells nice!", ResponseCharacter.Dog, true);
            Singleton<QuestManager>.Instance.flourGained = true;
        }

        if (heldItem != null && heldItem.tag == "DogBowl" && !Singleton<QuestManager>.Instance.doughBowlGained)
        {
            Singleton<ResponseManager>.Instance.ShowResponse("Yes! My favoritest thing in the world! And also a pinnacle in the world of dough transportation..", ResponseCharacter.Dog, true);
        }

        if (heldItem != null && heldItem.tag == "Cake")
        {
            Singleton<ResponseManager>.Instance.ShowResponse("Mmm-mm smells great! Now to put it on the bar table along with the lemonade..", ResponseCharacter.Dog, true);
        }

        // Holding a Brada when a slot is clicked disables AninoScript, sets its volume to 1 and
        // fades the music out. The next check does the opposite when a Brada sits in the clicked
        // slot, fading back to the baseVolume read in Start.
        if (heldItem != null && heldItem.tag == "Brada")
        {
            Singleton<AninoScript>.Instance.enabled = false;
            Singleton<AninoScript>.Instance.audioSource.volume = 1f;
            Singleton<BackgorundMusicManager>.Instance.Fade(0f, 1f);
        }

        if (itemInSlot != null && itemInSlot.tag == "Brada")
        {
            Singleton<AninoScript>.Instance.enabled = true;
            Singleton<BackgorundMusicManager>.Instance.Fade(baseVolume, 1f);
        }

        // The ladder flag and its line fire only when the ladder goes into an empty slot, not on a
        // swap.
        if (heldItem != null && heldItem.tag == "Ladder" && itemInSlot == null)
        {
            heldItem.allowInPawCam = false;
            ladderNavCarver.SetActive(false);
            ladderNavCarver.transform.parent.GetComponent<Interactable>().enabled = false;
            Singleton<QuestManager>.Instance.ladderGained = true;
            Singleton<ResponseManager>.Instance.ShowResponse("Hey, this could work for the fridge! One small rung for dogkind..", ResponseCharacter.Dog, true);
        }

        if (heldItem != null && heldItem.tag == "Milk" && itemInSlot == null)
        {
            Singleton<QuestManager>.Instance.milkGained = true;
            Singleton<ResponseManager>.Instance.ShowResponse("Who the heck stores milk in a jar? Anyway..", ResponseCharacter.Dog, true);
        }

        // Outside PawCam, a stored item without allowInOverworld stays in its slot.
        if (itemInSlot != null && !Singleton<PawCam>.Instance.IsActive && !itemInSlot.allowInOverworld)
        {
            return;
        }

        // The held item is non-null here, since the both-empty case returned earlier; slots [A,
        // null, null] holding B, click 1, gives [A, B, null] with nothing held.
        if (itemInSlot == null)
        {
            items[index] = HeldItem;
            SlotChanged?.Invoke(index, HeldItem);
            HeldItem = null;
            Singleton<SFXManager>.Instance.putInInv.Play();
        }
        else
        {
            if (HeldItem == null)
            {
                items[index] = null;
                HeldItem = itemInSlot;
                SlotChanged?.Invoke(index, null);
                Singleton<SFXManager>.Instance.pullOutInv.Play();
            }
            else
            {
                // Swap: slots [A, null, null] holding B, click 0, gives [B, null, null] with A
                // held.
                items[index] = HeldItem;
                SlotChanged?.Invoke(index, HeldItem);
                HeldItem = itemInSlot;
                Singleton<SFXManager>.Instance.putInInv.Play();
            }
        }
    }

    /// <summary>
    /// Makes the item held, then clicks the first empty slot so it is stored there at once. Because
    /// it passes through SlotClicked, that method's tag reactions also fire on pickup. With slots
    /// [X, null, null] the item lands in slot 1; with all three full, the full-inventory response
    /// plays and false is returned.
    /// </summary>
    public bool PickupItem(Item item)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null)
            {
                HeldItem = item;
                if (item.GetComponent<Interactable>() != null) { item.GetComponent<Interactable>().enabled = false; }
                SlotClicked(i);
                Singleton<ResponseManager>.Instance.TriggerResponse(null, ResponseCharacter.Dog, false, ResponseCategoryType.StoreItem);
                return true;
            }
        }

        Singleton<ResponseManager>.Instance.TriggerResponse(1f, ResponseCharacter.Dog, false, ResponseCategoryType.FullInventory);

        return false;
    }
}
