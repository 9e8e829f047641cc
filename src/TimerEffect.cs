/*
 * Pooled effect that returns itself to its pool time seconds (1.6 by default) after Init places
 * and rotates it.
 */
using UnityEngine;
using UniRx;
using System;

public class TimerEffect : MonoBehaviour {
    public float time = 1.6f;
    private ObjectPooler<TimerEffect> _pool;

    public virtual void Init(ObjectPooler<TimerEffect> pool, Vector3 position, Quaternion rotation) {
        this._pool = pool;
        this.transform.position = position;
        this.transform.rotation = rotation;
        // The timer is not tied to this object's lifetime, so it fires even if the effect is
        // disabled first.
        Observable.Timer(TimeSpan.FromSeconds(time))
            .Subscribe(_ => OnEnd());
    }

    protected void OnEnd() {
        // Clearing _pool stops a second OnEnd from returning it again.
        if (_pool != null) {
            _pool.Return(this);
            _pool = null;
        }
    }
}
