/*
 * A shared stick-axis asset that PlayerInput writes each frame and WeaponManager reads.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "Vector2Value", menuName = "Data/Vector2Value", order = 0)]
public class Vector2Value : ScriptableObject {
    public ReactiveProperty<Vector2> prop = new ReactiveProperty<Vector2>();
}
