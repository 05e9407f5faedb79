// Stand-in for UnityEngine.EventSystems: UI base behaviour, the event system's selection, pointer events and handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public EventSystem eventSystem;
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    // The scene's event system: holds the selected UI object (Selectable.Select goes through it).
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        GameObject selected;

        public GameObject currentSelectedGameObject => selected;
        /// <summary>
        /// Only stores the object, sending no select or deselect events as Unity does.
        /// </summary>
        public void SetSelectedGameObject(GameObject go) { selected = go; }

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
    }
}
