/*
 * Loads tab-separated response lines into per-category pools at Start and shows them with a
 * character portrait and sound. TriggerResponse picks a category and decides whether to speak;
 * ShowResponse displays the text, optionally waiting first. The UI controller's active flag is the
 * shared state that blocks new responses and that queued calls wait on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum ResponseCategoryType
{
    Generic,
    InvalidItemAction,
    FullInventory,
    Walk,
    GrabItem,
    StoreItem,
    Fridge,
    Oven,
    KitchenCabinet,
    Toilet,
    Bathtub,
    BathroomSink,
    Trashcan,
    Bed,
    BedroomCabinet,
    Plant,
    Couch,
    Dogmat,
    TV,
    Gramophone,
    Milk,
    Eggs,
    Flour,
    Lemons,
    DogBowl,
    DogFood,
    DogToy,
    StorageBox,
    ToiletBrush,
    Glass,
    GlassWithWater,
    DirtyClothes,
    CleaningLiquid,
    Soap,
    UnimportantItem,
    UnderwearTrash,
    PaperTrash,
    SockTrash,
    PizzaTrash,
}

public enum ResponseCharacter
{
    Dog,
    Human,
    Stranger,
    Phone
}

public class ResponseManager : Jalvizo.Singleton<ResponseManager>
{
    public ResponseUIController responseUIController;
    /// <summary>
    /// Null until Start runs ImportResponses; a category with no lines in the file has no key.
    /// </summary>
    public Dictionary<ResponseCategoryType, ResponseCategory> responses;
    public TextAsset responsesFile;
    public float baseTriggerChance;
    public GameObject dogImage;
    public GameObject humanImage;
    public GameObject strangerImage;

    public bool Active => responseUIController.active;

    private void Start()
    {
        ImportResponses();
    }

    /// <summary>
    /// Needs at least one category, since an empty array makes the index below throw. While a
    /// response shows, it returns at once, whatever queue is.
    /// </summary>
    public void TriggerResponse(float? chance, ResponseCharacter responseCharacter, bool queue, params ResponseCategoryType[] categories)
    {
        if (Active)
        {
            return;
        }
        var chosenCategory = categories[UnityEngine.Random.Range(0, categories.Length)];
        if (!responses.ContainsKey(chosenCategory))
        {
            return;
        }
        var category = responses[chosenCategory];
        // A category always speaks until its lines have all been seen once. After that a chance of
        // 1 or more always speaks; otherwise a roll above chance, or above baseTriggerChance if
        // chance is null, stays silent, so null with base 0.3 and a roll of 0.5 skips.
        if (category.allSeen && ((chance ?? 0f) < 1f) && UnityEngine.Random.Range(0f, 1f) > (chance ?? baseTriggerChance))
        {
            return;
        }
        ShowResponse(category.GetUnseen().text, responseCharacter, queue);
    }

    public async void ShowResponse(string text, ResponseCharacter responseCharacter = ResponseCharacter.Dog, bool queue = false)
    {
        if (Active)
        {
            if (queue)
            {
                // Waits until the UI reports inactive, then shows this text.
                await Awaiters.Until(() => !Active);
            }
            else
            {
                return;
            }
        }
        responseUIController.SetText(text, responseCharacter);
        SetImage(responseCharacter);
        if (responseCharacter == ResponseCharacter.Dog)
        {
            Jalvizo.Singleton<BarkManager>.Instance.Bark();
        }
        else if (responseCharacter == ResponseCharacter.Human)
        {
            Jalvizo.Singleton<VoiceManager>.Instance.Talk();
        }
    }

    public void Clear()
    {
        responseUIController.Hide();
    }

    private void SetImage(ResponseCharacter character)
    {
        dogImage.SetActive(false);
        humanImage.SetActive(false);
        strangerImage.SetActive(false);
        switch (character)
        {
            default:
                break;
            case ResponseCharacter.Dog:
                dogImage.SetActive(true);
                break;
            case ResponseCharacter.Human:
                humanImage.SetActive(true);
                break;
            case ResponseCharacter.Stranger:
            case ResponseCharacter.Phone:
                strangerImage.SetActive(true);
                break;
        }
    }

    private void ImportResponses()
    {
        responses = new Dictionary<ResponseCategoryType, ResponseCategory>();
        var txt = responsesFile.text;
        // Lines split on the platform newline, then on tabs: column one must parse as a
        // ResponseCategoryType, column two is the text, later columns are ignored, and other lines
        // are skipped.
        var lines = txt.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        foreach (var line in lines)
        {
            var parts = line.Split("\t");
            if (parts.Length >= 2 && Enum.TryParse<ResponseCategoryType>(parts[0], out var category))
            {
                if (!responses.ContainsKey(category))
                {
                    responses.Add(category, new ResponseCategory());
                }
                responses[category].responses.Add(new Response { text = parts[1] });
            }
        }
    }
}
