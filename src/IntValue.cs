/*
 * Shared integer asset whose prop notifies subscribers when its value changes.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "IntValue", menuName = "Data/IntValue", order = 0)]
public class IntValue : ScriptableObject {
    public IntReactiveProperty prop = new IntReactiveProperty();
}
