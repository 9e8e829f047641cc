using System;
using UnityEngine;
using UniRx;

/// <summary>
/// Item description note: prop is the description shown, count how many requests are still showing.
/// </summary>
[CreateAssetMenu(fileName = "ItemDesValue", menuName = "Data/ItemDesValue", order = 0)]
public class ItemDesValue : ScriptableObject {
    public IntReactiveProperty count = new IntReactiveProperty();
    public ReactiveProperty<ItemDes> prop = new ReactiveProperty<ItemDes>();
    /// <summary>
    /// Seconds each request keeps the note visible.
    /// </summary>
    public float showTime = 3;

    public void OnClick(ItemDes des) {
        prop.Value = des;
        count.Value++;
        // Never below zero: ItemDescUI resets the count at start while older timers may still run.
        Observable.Timer(TimeSpan.FromSeconds(showTime))
            .Subscribe(_ => count.Value = Mathf.Max(0, count.Value - 1));
    }
}
