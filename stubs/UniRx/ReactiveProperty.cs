// Stand-in for UniRx's ReactiveProperty<T> family (ReactiveProperty, Int/Float/BoolReactiveProperty,
// IReadOnlyReactiveProperty, ToReactiveProperty). A subscriber gets the current value at once, then each
// change (EqualityComparer<T>.Default); observers are notified in subscription order.
// Does not do UniRx's inspector drawers, custom equality comparers or ReadOnlyReactiveProperty.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
    }

    [Serializable]
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        [SerializeField] T value;
        [NonSerialized] bool hasValue;
        [NonSerialized] List<IObserver<T>> observers;
        [NonSerialized] IDisposable sourceConnection;
        [NonSerialized] bool disposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
            hasValue = true;
        }

        /// <summary>Follows source (ToReactiveProperty). No value is published before source's first one.</summary>
        internal ReactiveProperty(IObservable<T> source)
        {
            // Errors and completion from source are dropped here, whereas UniRx passes both on to
            // this property's subscribers.
            sourceConnection = source.Subscribe(System.Reactive.Observer.Create<T>(v => Value = v, e => { }, () => { }));
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (hasValue && EqualityComparer<T>.Default.Equals(this.value, value)) return;
                SetValueAndForceNotify(value);
            }
        }

        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            hasValue = true;
            if (observers == null || disposed) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed)
            {
                observer.OnCompleted();
                return System.Reactive.Disposables.Disposable.Empty;
            }
            if (observers == null) observers = new List<IObserver<T>>();
            observers.Add(observer);
            var subscription = System.Reactive.Disposables.Disposable.Create(() => observers.Remove(observer));
            if (hasValue) observer.OnNext(value);
            return subscription;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (sourceConnection != null) sourceConnection.Dispose();
            if (observers == null) return;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnCompleted();
        }

        public override string ToString() { return value == null ? "(null)" : value.ToString(); }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty() { }
        public IntReactiveProperty(int initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty() { }
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public static class ReactivePropertyExtensions
    {
        /// <summary>A writable property following source (UniRx 5 shape; later UniRx returns the read-only interface).</summary>
        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
        {
            return new ReactiveProperty<T>(source);
        }
    }
}
