/*
 * Scriptable asset that lets DropSlot instances share the slot a drag started from.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "DropSlotValue", menuName = "UI/DropSlotValue", order = 0)]
public class DropSlotValue : ScriptableObject
{
    public ReactiveProperty<DropSlot> prop = new ReactiveProperty<DropSlot>();
}
