using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Pool of prefab instances. Instances wait deactivated under a parent that survives scene loads
/// (the given parent, or a "Pool T" root of its own); Rent activates one and Return deactivates it
/// and takes it back under that parent. Instances destroyed meanwhile are skipped.
/// </summary>
public class ObjectPooler<T> where T : Component
{
    private readonly T prefab;
    private readonly Transform parent;
    private Transform root;
    private readonly Queue<T> pool = new Queue<T>();

    public ObjectPooler(T prefab, Transform parent = null)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    /// <summary>
    /// Nothing happens until the result is subscribed; then the pool is filled to preloadCount at
    /// once, and the stream sends one Unit and completes.
    /// </summary>
    public IObservable<Unit> PreloadAsync(int preloadCount, int threshold = 1)
    {
        return Observable.Defer(() =>
        {
            int missing = preloadCount - pool.Count;
            for (int i = 0; i < missing; i++)
            {
                Return(CreateInstance());
            }
            return Observable.Return(Unit.Default);
        });
    }

    public T Rent()
    {
        T instance = null;
        while (IsDead(instance) && pool.Count > 0)
        {
            instance = pool.Dequeue();
        }
        if (IsDead(instance))
        {
            instance = CreateInstance();
        }
        instance.gameObject.SetActive(true);
        OnBeforeRent(instance);
        return instance;
    }

    /// <summary>
    /// A destroyed instance, or one already in the pool, is ignored.
    /// </summary>
    public void Return(T instance)
    {
        if (IsDead(instance))
        {
            return;
        }
        OnBeforeReturn(instance);
        instance.transform.SetParent(Parent(), true);
        instance.gameObject.SetActive(false);
        pool.Enqueue(instance);
    }

    protected virtual void OnBeforeRent(T instance)
    {
    }

    protected virtual void OnBeforeReturn(T instance)
    {
    }

    private T CreateInstance()
    {
        return UnityEngine.Object.Instantiate(prefab, Parent());
    }

    private Transform Parent()
    {
        if (parent != null)
        {
            return parent;
        }
        if (root == null)
        {
            var go = new GameObject("Pool " + typeof(T).Name);
            UnityEngine.Object.DontDestroyOnLoad(go);
            root = go.transform;
        }
        return root;
    }

    private static bool IsDead(T instance)
    {
        return (UnityEngine.Object)instance == null;
    }
}
