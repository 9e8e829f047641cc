using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The drag source of an item on the UI: when a drag begins it records the item and the slot it
/// comes from, which DropSlot reads on drop to swap the two.
/// </summary>
[RequireComponent(typeof(ItemOnUI))]
public class ItemDrag : MonoBehaviour, IBeginDragHandler
{
    public DropSlotValue dragFromSlot;
    public ItemOnUIValue dragItemOnUI;

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragItemOnUI.prop.Value = GetComponent<ItemOnUI>();
        dragFromSlot.prop.Value = GetComponentInParent<DropSlot>();
    }
}
