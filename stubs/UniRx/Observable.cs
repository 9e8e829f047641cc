// Stand-in for UniRx's Observable operators and factories that the game calls. IObservable is System.IObservable<T>;
// each operator hands on to System.Reactive.Linq.Observable (named in full, so game files never import
// System.Reactive.Linq and nothing binds ambiguously). First/Last return streams (Rx.NET's blocking First/Last are not used).
// Time factories use the virtual game-time scheduler (RxLoop). Does not offer the other UniRx operators.
using System;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // ---- factories on game time ----
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Rx.Defer(() => Rx.Timer(dueTime, RxLoop.Scheduler));
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Rx.Defer(() => Rx.Interval(period, RxLoop.Scheduler));
        }

        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory)
        {
            return Rx.Defer(observableFactory);
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Rx.Return(value);
        }

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources)
        {
            return Rx.Merge(ImmediateScheduler.Instance, sources);
        }

        // ---- operators ----
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Rx.DistinctUntilChanged(source);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Rx.Take(source, count);
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return Rx.Skip(source, count);
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.TakeWhile(source, predicate);
        }

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return Rx.TakeUntil(source, other);
        }

        /// <summary>First value, then completes; errors with InvalidOperationException if source ends empty.</summary>
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Rx.FirstAsync(source);
        }

        /// <summary>Last value once source completes; errors with InvalidOperationException if source ends empty.</summary>
        public static IObservable<T> Last<T>(this IObservable<T> source)
        {
            return Rx.LastAsync(source);
        }

        public static IObservable<TR> CombineLatest<TL, TRight, TR>(this IObservable<TL> left, IObservable<TRight> right, Func<TL, TRight, TR> selector)
        {
            return Rx.CombineLatest(left, right, selector);
        }

        public static IObservable<TR> WithLatestFrom<TL, TRight, TR>(this IObservable<TL> left, IObservable<TRight> right, Func<TL, TRight, TR> selector)
        {
            return Rx.WithLatestFrom(left, right, selector);
        }

        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources)
        {
            return Rx.Switch(sources);
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return Rx.AsObservable(source);
        }

        /// <summary>Passes a value, then drops values until dueTime of game time has passed.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Create<T>(o =>
            {
                DateTimeOffset? last = null;
                return source.Subscribe(System.Reactive.Observer.Create<T>(x =>
                {
                    var now = RxLoop.Scheduler.Now;
                    if (last.HasValue && now >= last.Value && now < last.Value + dueTime) return;
                    last = now;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted));
            });
        }
    }

    /// <summary>
    /// UniRx's Subscribe overloads, for files that import UniRx but not System. Each has a trailing unused optional
    /// parameter so that, where System is imported too, System.ObservableExtensions' identical overload wins the tie
    /// instead of the call being ambiguous (both do the same).
    /// </summary>
    public static class SubscribeExtensions
    {
        static readonly Action<Exception> Rethrow = e => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();

        public static IDisposable Subscribe<T>(this IObservable<T> source, bool unused = false)
        {
            return source.Subscribe(System.Reactive.Observer.Create<T>(_ => { }, Rethrow, () => { }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, bool unused = false)
        {
            return source.Subscribe(System.Reactive.Observer.Create<T>(onNext, Rethrow, () => { }));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, bool unused = false)
        {
            return source.Subscribe(System.Reactive.Observer.Create<T>(onNext, onError, () => { }));
        }
    }
}
