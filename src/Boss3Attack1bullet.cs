/*
 * Pooled boss projectile. Init sets its position, damage and blast radius. OnAttack damages the
 * player if one is found inside the blast circle. OnEnd returns the projectile to its pool, and
 * only once.
 */
using UnityEngine;

public class Boss3Attack1bullet : MonoBehaviour {
    private ObjectPooler<Boss3Attack1bullet> _pool;
    private float bombDamage;
    private float bombRadius;
    public ContactFilter2D filter2D;
    /// <summary>
    /// A one-slot buffer means CircleCast reports at most one hit, so the blast damages a single
    /// target per call.
    /// </summary>
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[1];

    public void Init(ObjectPooler<Boss3Attack1bullet> pool, Vector3 position, float abombDamage, float abombRadius) {
        _pool = pool;
        this.transform.position = position;
        bombDamage = abombDamage;
        bombRadius = abombRadius;
    }

    public void OnAttack() {
        // A zero direction and zero distance make the cast act as an overlap test at the current
        // position, limited by filter2D.
        int count = Physics2D.CircleCast(this.transform.position, bombRadius, Vector2.zero, this.filter2D, this.hit2Ds, 0);
        if (count > 0) {
            var hit = this.hit2Ds[0];
            var playerControl = hit.rigidbody.GetComponent<PlayerControl>();
            if (playerControl != null) {
                playerControl.OnHit(bombDamage);
            }
        }
        
    }
    public void OnEnd()
    {
        if (_pool != null) {
            _pool.Return(this);
            // Clearing _pool stops a second OnEnd from returning the bullet twice.
            _pool = null;
        }
    }
}
