using UnityEngine;
using UnityEngine.Playables;
using UniRx;

/// <summary>
/// Timeline requests for StartShow; senders force the notify so the same timeline plays again.
/// </summary>
[CreateAssetMenu(fileName = "StartShowCfgValue", menuName = "Data/StartShowCfgValue", order = 0)]
public class StartShowCfgValue : ScriptableObject {
    public ReactiveProperty<PlayableAsset> prop = new ReactiveProperty<PlayableAsset>();
}
