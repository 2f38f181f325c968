/*
 * Starts the outro once a cake and a lemonade glass are both inside this trigger, and marks the
 * game finished both here and in QuestManager.
 */
using UnityEngine;
using Jalvizo;

public class TableQuestTrigger : MonoBehaviour
{
    public bool cake;
    public bool lemonade;
    public bool finished;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Cake")
        {
            cake = true;
        }

        // A glass counts only if lemonade has been made when it enters; leaving clears the flag
        // either way.
        if (collider.tag == "Glass" && Singleton<QuestManager>.Instance.lemonadeMade)
        {
            lemonade = true;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Cake")
        {
            cake = false;
        }

        if (collider.tag == "Glass")
        {
            lemonade = false;
        }
    }

    private void Update()
    {
        if (!finished && cake && lemonade)
        {
            Singleton<OutroManager>.Instance.StartOutro();
            finished = true;
            Singleton<QuestManager>.Instance.finished = true;
        }
    }
}
