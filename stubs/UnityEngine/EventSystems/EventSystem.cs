// Stand-in for the Unity engine (UnityEngine.EventSystems): plain headless version, no rendering.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public struct RaycastResult { }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    // The UI under the pointer is what the host puts in Engine.PointerOverUI (none by default).
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Engine.PointerOverUI) raycastResults.Add(new RaycastResult());
        }
    }
}
