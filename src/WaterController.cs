/*
 * Decides whether the toilet counts as cleaned and reports it to QuestManager every frame. hasPoop
 * starts true and clears only when a Poop collider leaves, so the brush cleans only after that;
 * once clean, isClean never reverts.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
    public bool isClean;
    public bool hasPoop = true;

    public Renderer renderera;
    public Color cleanColor;
    public Color poopColor;

    private void Start()
    {
        renderera.material.color = poopColor;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "ToiletBrush" && !hasPoop)
        {
            isClean = true;
            renderera.material.color = cleanColor;
        }
        if (collider.tag == "Poop")
        {
            hasPoop = true;
        }
    }
    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Poop")
        {
            hasPoop = false;
        }
    }
    private void Update()
    {
        Jalvizo.Singleton<QuestManager>.Instance.toiletCleaned = isClean && !hasPoop;
    }
}
