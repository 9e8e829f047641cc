using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// One position property per live player; each player adds its own and removes it when gone.
/// </summary>
[CreateAssetMenu(fileName = "PositionGroupValue", menuName = "Data/PositionGroupValue", order = 0)]
public class PositionGroupValue : ScriptableObject {
    public List<ReactiveProperty<Vector3>> props = new List<ReactiveProperty<Vector3>>();
}
