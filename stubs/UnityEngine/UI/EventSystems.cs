// Stands in for the UnityEngine.EventSystems pieces src uses: IBeginDragHandler, IDropHandler and
// PointerEventData (with pointerDrag set by whoever raises the drag). There is no EventSystem,
// raycasting or input dispatch; a host calls OnBeginDrag and OnDrop itself.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public GameObject pointerDrag;
    }
}
