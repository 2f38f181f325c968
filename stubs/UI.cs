// A plain stand-in for Unity's UI and event system, written for these scripts; it is not the real
// engine. Nothing is drawn; a UI object's rectangle is its anchoredPosition, in screen pixels, with
// sizeDelta around it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();

        /// <summary>
        /// Lists the active, enabled images whose rectangle holds the pointer.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (var gameObject in GameObject.all.Where(x => x.activeInHierarchy))
            {
                var image = gameObject.GetComponent<UI.Image>();
                if (image != null && image.enabled && gameObject.transform is RectTransform rect
                    && Mathf.Abs(eventData.position.x - rect.anchoredPosition.x) <= rect.sizeDelta.x / 2f
                    && Mathf.Abs(eventData.position.y - rect.anchoredPosition.y) <= rect.sizeDelta.y / 2f)
                {
                    raycastResults.Add(new RaycastResult { gameObject = gameObject });
                }
            }
        }
    }
}
