/*
 * Sets showNoteStream true when a Player-tagged collider enters this object's 2D trigger and false
 * when it leaves. Box requires this component.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

public class EButtonNote : MonoBehaviour {
    public BoolValue showNoteStream;
    void Start() {
        this.gameObject.OnTriggerEnter2DAsObservable().Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => showNoteStream.prop.Value = true).AddTo(this);
        this.gameObject.OnTriggerExit2DAsObservable().Where(other => other.gameObject.tag.Equals("Player"))
            .Subscribe(_ => showNoteStream.prop.Value = false).AddTo(this);
    }
}
