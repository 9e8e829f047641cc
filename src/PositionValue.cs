using System;
using UnityEngine;
using UniRx;

/// <summary>
/// Position of one tracked object, updated every frame while the object lives.
/// </summary>
[CreateAssetMenu(fileName = "PositionValue", menuName = "Data/PositionValue", order = 0)]
public class PositionValue : ScriptableObject {
    public ReactiveProperty<Vector3> prop = new ReactiveProperty<Vector3>();

    IDisposable follow;

    /// <summary>
    /// Tracks target from now on; a later Init switches to its new target.
    /// </summary>
    public void Init(GameObject target) {
        if (follow != null) {
            follow.Dispose();
        }
        prop.Value = target.transform.position;
        follow = target.transform.ObserveEveryValueChanged(t => t.position)
            .Subscribe(p => prop.Value = p)
            .AddTo(target.transform);
    }
}
