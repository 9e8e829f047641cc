using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DropSlot : MonoBehaviour, IDropHandler
{
    private ItemOnUI itemOnUI;
    public DropSlotValue dragFromSlot;
    public ItemOnUIValue dragItemOnUI;

    /// <summary>
    /// Reparents the item under this slot and centers it.
    /// </summary>
    public void SetItem(ItemOnUI ui)
    {
        this.itemOnUI = ui;
        itemOnUI.transform.parent = transform;
        itemOnUI.transform.localPosition =Vector3.zero;
    }

    /// <summary>
    /// On drop, an item already here moves to the slot the drag started from, so the two swap;
    /// otherwise that slot is left empty.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (itemOnUI != null)
        {
            //change
            dragFromSlot.prop.Value.SetItem(itemOnUI);
        }
        else
        {
            dragFromSlot.prop.Value.itemOnUI = null;
        }
        SetItem(dragItemOnUI.prop.Value);
    }
}
