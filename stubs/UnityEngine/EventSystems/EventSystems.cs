// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, the event data the game reads
// (PointerEventData.position) and UIBehaviour. Nothing raycasts or dispatches; callers (tests, the
// example) call the handlers directly.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public abstract class AbstractEventData { }
    public class BaseEventData : AbstractEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }
}
