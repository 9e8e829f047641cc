// Stand-in for UniRx's Subject<T>: a hot stream, observers notified in subscription order.
// Does not do UniRx's thread-safety, ISubject<TSource,TResult> variants, Dispose, or telling a
// late subscriber that the subject has ended.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnError(Exception e) => End(o => o.OnError(e));

        public void OnCompleted() => End(o => o.OnCompleted());

        void End(Action<IObserver<T>> end)
        {
            if (stopped) return;
            stopped = true;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) end(o);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return System.Reactive.Disposables.Disposable.Create(() => observers.Remove(observer));
        }
    }
}
