/*
 * Pooled homing rocket. Init binds it to its own pool and to a pool of explosion effects, and Fly
 * launches it from a fire point. On the first collision with an Enemy-layer object it spawns an
 * explosion at the contact point, hides itself, and returns to the pool 0.2 s later. Each such
 * collision also plays a hit sound and applies PlayerItem.RocketEffect damage. If a circle cast
 * along the launch direction finds an enemy, a force pulls the rocket toward it every physics step
 * until the first enemy collision.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class RocketEffect : MonoBehaviour
{
    public float searchRadius = 5;
    public float searchLength = 5;
    public float baseDamage = 5;

    public float initSpeed = 10f;
    public float attrackForce = 5f;
    
    public ContactFilter2D filter2D;
    public GameObject SpObj;
    private Rigidbody2D rb;
    
    // Sound
    private AudioSource audioSource;
    public AudioClip wallHitSound;
    public AudioClip enemyHitSound;
    public AudioClip missileFireSound;

    
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[1];
    /// <summary>
    /// A far-away point where the rocket is parked between its hit and its return to the pool.
    /// </summary>
    private Vector3 hidePos = new Vector3(1000f, 1f, 0);
    private ObjectPooler<RocketEffect> _pool;
    private ObjectPooler<AnimEffect> _bombPool;

    private void Awake() {
        this.rb = this.GetComponent<Rigidbody2D>();
        this.audioSource = this.GetComponent<AudioSource>();
    }
    
    public void Init(ObjectPooler<RocketEffect> pool, ObjectPooler<AnimEffect> bombPool) {
        _pool = pool;
        _bombPool = bombPool;
        // SpObj is shown again here because AfterHit hides it before the rocket goes back to the
        // pool.
        SpObj.SetActive(true);
    }
    
    public void Fly(Transform firePt, PlayerItem playerItem) {

        if (this.audioSource != null) {
            this.audioSource.PlayOneShot(this.missileFireSound);
        }

        this.transform.position = firePt.position;
        this.transform.rotation = firePt.rotation;
        this.rb.velocity = firePt.right * this.initSpeed;

        // observervable to detect hit enemy;
        var obsCollision = this.rb.OnCollisionEnter2DAsObservable().TakeUntilDisable(this).Where(col => col.gameObject.layer == LayerMask.NameToLayer("Enemy"));
        // First raises InvalidOperationException if the stream completes before any enemy is hit.
        // HandleEmptySequence turns that into a plain return to the pool.
        obsCollision.First()
            .Subscribe(col => PlayBomb(col), ex => HandleEmptySequence(ex));
        
        obsCollision.Subscribe(col=> OnHitEnemy(col, playerItem));

        // The cast sweeps a circle of searchRadius up to searchLength along the fire direction and
        // keeps only the first hit.
        int count = Physics2D.CircleCast(firePt.position, searchRadius, firePt.right, this.filter2D, this.hit2Ds, searchLength);
        if (count > 0) {
            var enemy = this.hit2Ds[0].rigidbody.GetComponent<EnemyController>();
            // accelerate to target 
            Observable.EveryFixedUpdate().TakeUntilDisable(this).TakeUntilDisable(enemy).TakeUntil(obsCollision)
                .Subscribe(_ => AttrackByEnemy(enemy));
        }
    }

    private void PlayBomb(Collision2D col) {
        // Without a contact point no explosion is spawned, but the rocket still hides and returns.
        if (col != null && col.contacts.Length >0) {
            var point = col.contacts[0].point;
            var animEffect = this._bombPool.Rent();
            animEffect.Init(this._bombPool, point);
            this.AfterHit();
        } else {
            this.AfterHit();
        }
    }

    private void AfterHit() {
        this.transform.position = this.hidePos;
        this.SpObj.SetActive(false);
        // If the rocket is disabled before 0.2 s pass, TakeUntilDisable drops this delayed return.
        Observable.Timer(TimeSpan.FromSeconds(0.2f))
            .TakeUntilDisable(this)
            .Subscribe(_ => OnEnd());
    }
    
    void HandleEmptySequence(Exception ex) {
        if (ex is InvalidOperationException) {
            OnEnd();
        }
    }
    
    void OnEnd() {
        // Clearing _pool keeps the empty-sequence path and the post-hit timer from returning the
        // rocket twice.
        if (_pool != null) {
            _pool.Return(this);
            _pool = null;
        }
    }

    void OnHitEnemy(Collision2D col, PlayerItem playerItem) {
        if (this.audioSource != null) {
            this.audioSource.PlayOneShot(this.enemyHitSound);   
        }
        var enemyControler = col.gameObject.GetComponent<EnemyController>();
        if (enemyControler != null) {
            float damage = playerItem.RocketEffect(enemyControler);
            enemyControler.OnAttacked(damage, playerItem);
        }
    }

    void AttrackByEnemy(EnemyController enemy) {
        var dir = enemy.transform.position - this.transform.position;
        // ForceMode2D.Force adds attrackForce every fixed step, toward the enemy's current
        // position.
        this.rb.AddForce(dir.normalized * attrackForce, ForceMode2D.Force);
    }
}
