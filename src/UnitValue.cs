using UnityEngine;
using UniRx;

/// <summary>
/// A signal without data: Unit never changes, so writers fire it with SetValueAndForceNotify.
/// </summary>
[CreateAssetMenu(fileName = "UnitValue", menuName = "Data/UnitValue", order = 0)]
public class UnitValue : ScriptableObject {
    public ReactiveProperty<Unit> prop = new ReactiveProperty<Unit>();
}
