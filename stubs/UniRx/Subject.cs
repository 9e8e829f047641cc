// Stand-in for UniRx's Subject<T>: a hot stream, observers notified in subscription order.
// Does not do UniRx's thread-safety or ISubject<TSource,TResult> variants.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;
        Exception error;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception e)
        {
            if (stopped) return;
            stopped = true;
            error = e;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnError(e);
        }

        public void OnCompleted()
        {
            if (stopped) return;
            stopped = true;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnCompleted();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (stopped)
            {
                if (error != null) observer.OnError(error); else observer.OnCompleted();
                return System.Reactive.Disposables.Disposable.Empty;
            }
            observers.Add(observer);
            return System.Reactive.Disposables.Disposable.Create(() => observers.Remove(observer));
        }

        public void Dispose()
        {
            stopped = true;
            observers.Clear();
        }
    }
}
