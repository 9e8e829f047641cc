// Stands in for the UnityEngine.EventSystems pieces src uses: IDropHandler and PointerEventData
// (with pointerDrag set by whoever raises the drop). There is no EventSystem,
// raycasting or input dispatch; a host calls OnDrop itself.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public GameObject pointerDrag;
    }
}
