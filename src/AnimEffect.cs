/*
 * Pooled one-shot effect: Init places it and records its pool, and OnEnd returns it once, then
 * clears the pool so later calls do nothing.
 */
using UnityEngine;

public class AnimEffect : MonoBehaviour {

    private ObjectPooler<AnimEffect> _pool;

    public void Init(ObjectPooler<AnimEffect> pool, Vector3 position) {
        _pool = pool;
        this.transform.position = position;
    }

    protected void OnEnd() {
        if (_pool != null) {
            _pool.Return(this);
            _pool = null;
        }
    }
}
