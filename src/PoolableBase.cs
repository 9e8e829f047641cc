using UnityEngine;

/// <summary>
/// Base of the pooled actors: ActorPooler calls OnBeforeRent when it hands an instance out and
/// OnBeforeReturn when the instance comes back, before it is deactivated.
/// </summary>
public abstract class PoolableBase : MonoBehaviour
{
    public abstract void OnBeforeRent();

    public abstract void OnBeforeReturn();
}
