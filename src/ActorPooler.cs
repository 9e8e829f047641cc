using UnityEngine;

/// <summary>
/// ObjectPooler for PoolableBase actors: tells each instance when it is rented (after it is
/// activated) and when it is returned (before it is deactivated).
/// </summary>
public class ActorPooler<T> : ObjectPooler<T> where T : PoolableBase
{
    public ActorPooler(T prefab, Transform parent = null) : base(prefab, parent)
    {
    }

    protected override void OnBeforeRent(T instance)
    {
        instance.OnBeforeRent();
    }

    protected override void OnBeforeReturn(T instance)
    {
        instance.OnBeforeReturn();
    }
}
