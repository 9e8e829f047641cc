/*
 * Holds references to a director and a playable asset; its Start does no work.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class SetTimeLineBind : MonoBehaviour {
    public PlayableDirector playableDirector;
    public PlayableAsset playableAsset;
    private GameObject mainBrain;

    private GameObject blackObj;

    void Start() {
    }
}
