// Stand-in of the Unity engine: UnityEngine.EventSystems. No event system runs here; the host
// calls the handler interfaces on the components it targets, as the event system would.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    /// <summary>What a pointer event carries, all in screen pixels.</summary>
    public class PointerEventData
    {
        /// <summary>Current pointer position.</summary>
        public Vector2 position { get; set; }

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta { get; set; }

        /// <summary>Scroll amount of this event.</summary>
        public Vector2 scrollDelta { get; set; }
    }

    /// <summary>Base of all event handler interfaces.</summary>
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IScrollHandler : IEventSystemHandler
    {
        void OnScroll(PointerEventData eventData);
    }
}
