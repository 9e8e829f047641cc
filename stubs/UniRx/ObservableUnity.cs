// Stand-in for UniRx's Unity-specific factories and operators: frame streams (EveryUpdate, EveryFixedUpdate,
// IntervalFrame, TimerFrame, ThrottleFirstFrame, ObserveEveryValueChanged), coroutines as streams (FromCoroutine,
// SelectMany of a coroutine) and AsyncOperation.ToObservable. Frames are EngineLoop frames (RxLoop).
// Does not do publishEveryYield, FrameCountType, or CancellationToken coroutines.
using System;
using System.Collections;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        /// <summary>Emits 0,1,2,... once per frame.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(o =>
            {
                long n = 0;
                return RxLoop.OnFrame(() => o.OnNext(n++));
            });
        }

        /// <summary>Emits 0,1,2,... once per fixed step.</summary>
        public static IObservable<long> EveryFixedUpdate()
        {
            return Rx.Create<long>(o =>
            {
                long n = 0;
                return RxLoop.OnFixed(() => o.OnNext(n++));
            });
        }

        /// <summary>Emits 0,1,2,... every intervalFrameCount frames.</summary>
        public static IObservable<long> IntervalFrame(int intervalFrameCount)
        {
            return Rx.Create<long>(o =>
            {
                int frames = 0;
                long n = 0;
                return RxLoop.OnFrame(() =>
                {
                    if (++frames < intervalFrameCount) return;
                    frames = 0;
                    o.OnNext(n++);
                });
            });
        }

        /// <summary>Emits 0 after dueTimeFrameCount frames (at least one), then completes.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount)
        {
            return Rx.Create<long>(o =>
            {
                int frames = 0;
                IDisposable tick = null;
                bool done = false;
                tick = RxLoop.OnFrame(() =>
                {
                    if (done || ++frames < dueTimeFrameCount) return;
                    done = true;
                    tick.Dispose();
                    o.OnNext(0);
                    o.OnCompleted();
                });
                return tick;
            });
        }

        /// <summary>Passes a value, then drops values for the next frameCount frames.</summary>
        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount)
        {
            return Rx.Create<T>(o =>
            {
                int? last = null;
                return source.Subscribe(System.Reactive.Observer.Create<T>(x =>
                {
                    int now = Time.frameCount;
                    if (last.HasValue && now >= last.Value && now < last.Value + frameCount) return;
                    last = now;
                    o.OnNext(x);
                }, o.OnError, o.OnCompleted));
            });
        }

        /// <summary>
        /// Emits the selected value at once, then whenever it differs at a frame's check. Completes when the source
        /// (a UnityEngine.Object) is destroyed.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector)
            where TSource : class
        {
            return Rx.Create<TProperty>(o =>
            {
                var unityObject = source as UnityEngine.Object;
                var current = propertySelector(source);
                o.OnNext(current);
                IDisposable tick = null;
                tick = RxLoop.OnFrame(() =>
                {
                    if (!ReferenceEquals(unityObject, null) && unityObject == null)
                    {
                        tick.Dispose();
                        o.OnCompleted();
                        return;
                    }
                    var next = propertySelector(source);
                    if (System.Collections.Generic.EqualityComparer<TProperty>.Default.Equals(current, next)) return;
                    current = next;
                    o.OnNext(current);
                });
                return tick;
            });
        }

        /// <summary>Runs the coroutine on the dispatcher; emits Unit when it ends, then completes. Dispose stops it.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(o =>
            {
                var cancel = new System.Reactive.Disposables.BooleanDisposable();
                RxLoop.StartCoroutine(RunCoroutine(coroutine(), o, cancel));
                return cancel;
            });
        }

        static IEnumerator RunCoroutine(IEnumerator routine, IObserver<Unit> observer, System.Reactive.Disposables.BooleanDisposable cancel)
        {
            while (true)
            {
                bool more;
                try
                {
                    more = !cancel.IsDisposed && routine.MoveNext();
                }
                catch (Exception e)
                {
                    if (!cancel.IsDisposed) observer.OnError(e);
                    yield break;
                }
                if (!more) break;
                yield return routine.Current;
            }
            if (cancel.IsDisposed) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        /// <summary>On each source value runs this same coroutine instance (UniRx behaviour) and emits Unit when it ends.</summary>
        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, IEnumerator coroutine)
        {
            return Rx.SelectMany(source, _ => FromCoroutine(() => coroutine));
        }

        /// <summary>On each source value starts a new coroutine from selector and emits Unit when it ends.</summary>
        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<IEnumerator> selector)
        {
            return Rx.SelectMany(source, _ => FromCoroutine(selector));
        }

        /// <summary>Emits the operation once it is done, then completes.</summary>
        public static IObservable<AsyncOperation> ToObservable(this AsyncOperation asyncOperation)
        {
            return Rx.Create<AsyncOperation>(o =>
            {
                Action<AsyncOperation> handler = op =>
                {
                    o.OnNext(asyncOperation);
                    o.OnCompleted();
                };
                asyncOperation.completed += handler;
                return System.Reactive.Disposables.Disposable.Create(() => asyncOperation.completed -= handler);
            });
        }
    }
}
