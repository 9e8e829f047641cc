/*
 * Scriptable asset holding the item being dragged, which DropSlot places into itself on drop.
 */
using UniRx;
using UnityEngine;

[CreateAssetMenu(fileName = "ItemOnUIValue", menuName = "UI/ItemOnUIValue", order = 0)]
public class ItemOnUIValue : ScriptableObject
{
    public ReactiveProperty<ItemOnUI> prop =new ReactiveProperty<ItemOnUI>();
}
