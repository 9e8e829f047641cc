// Stand-in for UniRx's MessageBroker: typed in-process publish/subscribe. Default is emptied
// (all receivers dropped) on EngineLoop.OnReset. Does not do AsyncMessageBroker.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IMessagePublisher
    {
        void Publish<T>(T message);
    }

    public interface IMessageReceiver
    {
        IObservable<T> Receive<T>();
    }

    public interface IMessageBroker : IMessagePublisher, IMessageReceiver
    {
    }

    public class MessageBroker : IMessageBroker
    {
        static readonly MessageBroker instance = new MessageBroker();

        public static IMessageBroker Default
        {
            get
            {
                RxLoop.Ensure();
                return instance;
            }
        }

        /// <summary>
        /// Publish and Receive use this table without a lock, unlike UniRx, which locks it; no
        /// Dispose is offered either, though UniRx's MessageBroker has one.
        /// </summary>
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            object s;
            if (subjects.TryGetValue(typeof(T), out s)) ((Subject<T>)s).OnNext(message);
        }

        public IObservable<T> Receive<T>()
        {
            object s;
            if (!subjects.TryGetValue(typeof(T), out s))
            {
                s = new Subject<T>();
                subjects.Add(typeof(T), s);
            }
            return System.Reactive.Linq.Observable.AsObservable((Subject<T>)s);
        }

        internal static void ClearDefault()
        {
            instance.subjects.Clear();
        }
    }
}
