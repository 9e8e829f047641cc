using UnityEngine;
using UniRx;

/// <summary>
/// The item the player just ate.
/// </summary>
[CreateAssetMenu(fileName = "ItemCfgValue", menuName = "Data/ItemCfgValue", order = 0)]
public class ItemCfgValue : ScriptableObject {
    public ReactiveProperty<ItemCfg> prop = new ReactiveProperty<ItemCfg>();
}
