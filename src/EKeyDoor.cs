/*
 * Trigger-based door. It tracks whether a Player-tagged collider is inside the trigger, then calls
 * EnterMap in one of two ways, and in both only if HasKeys allows. With pressEKey set, the E
 * button must be pressed while the player is inside; without it, entering the trigger is enough.
 * Subclasses override EnterMap and HasKeys and call base.EnterMap to get the sound, haptic
 * feedback, note hiding and trigger disabling. OnEnable briefly disables the trigger so a freshly
 * enabled door cannot fire at once.
 */
using System;
using CnControls;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using TapticPlugin;

public class EKeyDoor : MonoBehaviour {
    public AudioClip audioClip;
    [Tooltip("this value will overriten by gameStatus")]
    public bool pressEKey = false;
    private BoolValue ebuttonNote = null;

    /// <summary>
    /// Set to true on Player entry and to false on exit. Only the E-button path reads it.
    /// </summary>
    protected ReactiveProperty<bool> playerInTrigger = new ReactiveProperty<bool>();

    protected virtual void Start() {
        this.OnTriggerEnter2DAsObservable()
                .Where(other => other.gameObject.CompareTag("Player"))
                .Subscribe(_ => playerInTrigger.Value = true).AddTo(this);
        
        this.OnTriggerExit2DAsObservable()
            .Where(other => other.gameObject.CompareTag("Player"))
            .Subscribe(_ => playerInTrigger.Value = false).AddTo(this);
        
        if (this.pressEKey) {
            
            // Polled every frame; ThrottleFirst ignores further accepted presses for 0.1 s after
            // one goes through.
            Observable.EveryUpdate()
                .Where(_ => playerInTrigger.Value && CnInputManager.GetButtonDown("EButton") && this.HasKeys())
                .ThrottleFirst(TimeSpan.FromSeconds(0.1f))
                .Subscribe(_ => EnterMap()).AddTo(this);
        } else {
            this.OnTriggerEnter2DAsObservable()
                .Where(other => other.gameObject.CompareTag("Player") && this.HasKeys())
                .ThrottleFirst(TimeSpan.FromSeconds(0.1f))
                .Subscribe(_ => EnterMap()).AddTo(this);
        }
        // Without an EButtonNote component, ebuttonNote stays null and EnterMap skips its feedback
        // block.
        EButtonNote buttonNote = this.GetComponent<EButtonNote>();
        if (buttonNote != null) {
            this.ebuttonNote = buttonNote.showNoteStream;
        }
    }

    // do not enter map directlly after map generate
    private void OnEnable() {
        // Only trigger colliders are switched off, for 0.1 s. AddTo cancels the re-enable if this
        // object is destroyed first.
        var colliderEKeyDoor = this.GetComponent<Collider2D>();
        if (colliderEKeyDoor != null && colliderEKeyDoor.isTrigger) {
            colliderEKeyDoor.enabled = false;
            Observable.Timer(TimeSpan.FromSeconds(0.1f))
                .Subscribe(_ => colliderEKeyDoor.enabled = true).AddTo(this);
        }
    }

    protected virtual void EnterMap() {
        if (pressEKey) {
            PlayAudioClip();
        }
        if (this.ebuttonNote != null) {
            Debug.Log("entermap");
            TapticManager.Impact(ImpactFeedback.Light);
            this.ebuttonNote.prop.Value = false;
        }

        // Disabling the trigger collider after entry stops further trigger entries from calling
        // EnterMap again.
        var col = this.GetComponent<Collider2D>();
        if (col != null && col.isTrigger) {
            col.enabled = false;
        }
    }

    private void PlayAudioClip() {
        if(audioClip != null && SoundManager.Instance != null)
            SoundManager.Instance.PlayAudioClip(audioClip);
    }

    /// <summary>
    /// whether has enough item to entermap
    /// </summary>
    protected virtual bool HasKeys() {
        // Base doors impose no requirement.
        return true;
    }
}
