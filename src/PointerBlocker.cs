/*
 * Each frame sets Config.mouseClickBlocked to whether the mouse is over any UI element that the
 * current EventSystem's raycasters hit. PawController and PlayerNavigation ignore clicks while it
 * is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Jalvizo;

public class PointerBlocker : MonoBehaviour
{
    private bool mouse_over;

    private void Update()
    {
        Singleton<Config>.Instance.mouseClickBlocked = IsPointerOverUIObject();
    }

    public static bool IsPointerOverUIObject()
    {
        var eventDataCurrentPosition    = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        var results                     = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }
}
