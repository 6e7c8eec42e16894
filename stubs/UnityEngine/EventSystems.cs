/*
 * Stand-in for the Unity engine's event system: the current EventSystem, pointer event data, and
 * RaycastAll, which stands in for the UI raycaster: it finds every active GameObject whose
 * RectTransform covers the pointer on screen, topmost first. Children are drawn over their parent
 * and later siblings over earlier ones.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
    }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
        public int sortingOrder;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        protected void OnEnable()
        {
            current = this;
        }

        protected void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            List<GameObject> drawn = GameObject.All.Where(g => g.transform.parent == null)
                .SelectMany(g => g.Subtree()).Where(g => g.activeInHierarchy).ToList();
            for (int depth = drawn.Count - 1; depth >= 0; depth--)
            {
                if (drawn[depth].transform is RectTransform rectTransform && rectTransform.ScreenRect.Contains(eventData.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = drawn[depth], depth = depth });
                }
            }
        }
    }
}
