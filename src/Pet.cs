using System;
using UniRx;
using UnityEngine;

/// <summary>
/// A pet put by PetCfg. Every attackInterval seconds it hits the first living enemy within
/// searchRadius (enemy layers in filter2D); it goes away when the game restarts.
/// </summary>
public class Pet : MonoBehaviour
{
    public ContactFilter2D filter2D;
    public float searchRadius = 3;
    private RaycastHit2D[] hit2Ds = new RaycastHit2D[10];

    public void Init(PetCfg cfg)
    {
        Observable.Interval(TimeSpan.FromSeconds(cfg.attackInterval))
            .Where(_ => gameObject.activeInHierarchy)
            .Subscribe(_ => Attack(cfg.attack))
            .AddTo(this);
        MessageBroker.Default.Receive<GameState>()
            .Where(s => s == GameState.Restart)
            .Subscribe(_ => Destroy(gameObject))
            .AddTo(this);
    }

    private void Attack(float attack)
    {
        // A zero-length cast acts as a circle overlap at this position.
        int count = Physics2D.CircleCast(transform.position, searchRadius, Vector2.zero, filter2D, hit2Ds, 0);
        for (int i = 0; i < count; i++)
        {
            if (hit2Ds[i].rigidbody == null)
            {
                continue;
            }
            var enemy = hit2Ds[i].rigidbody.GetComponent<EnemyController>();
            if (enemy != null && enemy.state.Value == EnemyState.active && enemy.hp.Value > 0)
            {
                enemy.OnAttackedByPet(attack);
                return;
            }
        }
    }
}
