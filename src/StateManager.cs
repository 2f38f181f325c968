using UnityEngine;

/// <summary>
/// Start and Update are empty; adding it to a scene changes nothing.
/// </summary>
public class StateManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
