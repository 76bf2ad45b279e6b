// Stand-in for the Unity engine (UnityEngine.EventSystems): plain headless version, no rendering.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    // The UI under the pointer is what the host lists in Engine.PointerOverUI.
    public class EventSystem : MonoBehaviour
    {
        static EventSystem instance;

        public static EventSystem current
        {
            get { return instance ? instance : instance = new GameObject("EventSystem").AddComponent<EventSystem>(); }
            internal set { instance = value; }
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Engine.PointerOverUI) raycastResults.Add(new RaycastResult { gameObject = go });
        }
    }
}
