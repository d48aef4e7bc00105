// Stand-in for the Unity engine: UI images, the event system's raycast over their rects, and the mouse.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// A component that the event system can hit, within its RectTransform's rect.
    /// </summary>
    public class Image : Component
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// The last event system added.
        /// </summary>
        public static EventSystem current => Component.All.OfType<EventSystem>().LastOrDefault();

        /// <summary>
        /// Every image whose rect holds the pointer, the last created first.
        /// </summary>
        public void RaycastAll(PointerEventData p_eventData, List<RaycastResult> p_raycastResults)
        {
            p_raycastResults.Clear();

            foreach (UI.Image l_image in Component.All.OfType<UI.Image>().Reverse())
            {
                if (l_image.transform is RectTransform l_rect && l_rect.Contains(p_eventData.position))
                    p_raycastResults.Add(new RaycastResult { gameObject = l_image.gameObject });
            }
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem p_eventSystem)
        {
        }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The host sets the current mouse and its position.
    /// </summary>
    public class Mouse
    {
        public static Mouse current { get; set; }

        public Vector2Control position { get; } = new Vector2Control();
    }

    public class Vector2Control
    {
        public Vector2 value { get; set; }

        public Vector2 ReadValue() => value;
    }
}
