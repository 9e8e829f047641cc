/*
 * Asset holding a PlayerControl whose prop notifies subscribers when it is replaced.
 */
using UnityEngine;
using UniRx;

[CreateAssetMenu(fileName = "LocalPlayerValue", menuName = "Data/LocalPlayerValue", order = 0)]
public class LocalPlayerValue : ScriptableObject {
    public ReactiveProperty<PlayerControl> prop = new ReactiveProperty<PlayerControl>();
}
