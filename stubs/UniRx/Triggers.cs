// Stand-in for UniRx.Triggers: hidden MonoBehaviours that turn the engine's messages (called by name) into streams:
// OnDestroy (AddTo), OnDisable (TakeUntilDisable), 2D trigger and collision messages, and Animator state
// enter/exit (ObservableStateMachineTrigger). Does not offer the other UniRx triggers (pointer, update, etc.).
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    /// <summary>Base of the trigger components: on destroy, RaiseOnCompletedOnDestroy ends their streams.</summary>
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        void OnDestroy()
        {
            RaiseOnCompletedOnDestroy();
        }

        protected abstract void RaiseOnCompletedOnDestroy();
    }

    /// <summary>Disposes what AddTo(component) gave it when its GameObject is destroyed.</summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        CompositeDisposable disposables;
        bool destroyed;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (destroyed)
            {
                disposable.Dispose();
                return;
            }
            if (disposables == null) disposables = new CompositeDisposable();
            disposables.Add(disposable);
        }

        void OnDestroy()
        {
            destroyed = true;
            if (disposables != null) disposables.Dispose();
        }
    }

    /// <summary>Emits when its GameObject is disabled or destroyed (TakeUntilDisable).</summary>
    public class ObservableEnableTrigger : ObservableTriggerBase
    {
        Subject<Unit> onDisable;

        void OnDisable()
        {
            if (onDisable != null) onDisable.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnDisableAsObservable()
        {
            return onDisable ?? (onDisable = new Subject<Unit>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (onDisable == null) return;
            // Unlike UniRx, which only completes the stream here, a value is sent first, so a
            // TakeUntilDisable stream also ends when the GameObject is destroyed.
            onDisable.OnNext(Unit.Default);
            onDisable.OnCompleted();
        }
    }

    public class ObservableTrigger2DTrigger : ObservableTriggerBase
    {
        Subject<Collider2D> onTriggerEnter2D;
        Subject<Collider2D> onTriggerExit2D;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (onTriggerEnter2D != null) onTriggerEnter2D.OnNext(other);
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (onTriggerExit2D != null) onTriggerExit2D.OnNext(other);
        }

        public IObservable<Collider2D> OnTriggerEnter2DAsObservable()
        {
            return onTriggerEnter2D ?? (onTriggerEnter2D = new Subject<Collider2D>());
        }

        public IObservable<Collider2D> OnTriggerExit2DAsObservable()
        {
            return onTriggerExit2D ?? (onTriggerExit2D = new Subject<Collider2D>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (onTriggerEnter2D != null) onTriggerEnter2D.OnCompleted();
            if (onTriggerExit2D != null) onTriggerExit2D.OnCompleted();
        }
    }

    public class ObservableCollision2DTrigger : ObservableTriggerBase
    {
        Subject<Collision2D> onCollisionEnter2D;
        Subject<Collision2D> onCollisionStay2D;
        Subject<Collision2D> onCollisionExit2D;

        void OnCollisionEnter2D(Collision2D other)
        {
            if (onCollisionEnter2D != null) onCollisionEnter2D.OnNext(other);
        }

        void OnCollisionStay2D(Collision2D other)
        {
            if (onCollisionStay2D != null) onCollisionStay2D.OnNext(other);
        }

        void OnCollisionExit2D(Collision2D other)
        {
            if (onCollisionExit2D != null) onCollisionExit2D.OnNext(other);
        }

        public IObservable<Collision2D> OnCollisionEnter2DAsObservable()
        {
            return onCollisionEnter2D ?? (onCollisionEnter2D = new Subject<Collision2D>());
        }

        public IObservable<Collision2D> OnCollisionStay2DAsObservable()
        {
            return onCollisionStay2D ?? (onCollisionStay2D = new Subject<Collision2D>());
        }

        public IObservable<Collision2D> OnCollisionExit2DAsObservable()
        {
            return onCollisionExit2D ?? (onCollisionExit2D = new Subject<Collision2D>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (onCollisionEnter2D != null) onCollisionEnter2D.OnCompleted();
            if (onCollisionStay2D != null) onCollisionStay2D.OnCompleted();
            if (onCollisionExit2D != null) onCollisionExit2D.OnCompleted();
        }
    }

    /// <summary>Animator state enter/exit as streams; add it to an Animator (AddBehaviour) and fetch it with GetBehaviour.</summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public AnimatorStateInfo StateInfo { get; private set; }

            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                // animator and layerIndex are ignored, whereas UniRx's OnStateInfo also keeps them
                // as its Animator and LayerIndex properties.
                StateInfo = stateInfo;
            }
        }

        Subject<OnStateInfo> onStateEnter;
        Subject<OnStateInfo> onStateExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateEnter != null) onStateEnter.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateExit != null) onStateExit.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public IObservable<OnStateInfo> OnStateEnterAsObservable()
        {
            return onStateEnter ?? (onStateEnter = new Subject<OnStateInfo>());
        }

        public IObservable<OnStateInfo> OnStateExitAsObservable()
        {
            return onStateExit ?? (onStateExit = new Subject<OnStateInfo>());
        }
    }
}

namespace UniRx
{
    using UniRx.Triggers;

    /// <summary>
    /// Trigger extensions on Component and GameObject, AddTo and TakeUntilDisable. In namespace UniRx (not only
    /// UniRx.Triggers) because Box.cs imports UniRx alone.
    /// </summary>
    public static class ObservableTriggerExtensions
    {
        static T GetOrAdd<T>(GameObject gameObject) where T : Component
        {
            var c = gameObject.GetComponent<T>();
            if (c == null) c = gameObject.AddComponent<T>();
            return c;
        }

        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this Component component)
        {
            return OnTriggerEnter2DAsObservable(component.gameObject);
        }

        public static IObservable<Collider2D> OnTriggerExit2DAsObservable(this Component component)
        {
            return OnTriggerExit2DAsObservable(component.gameObject);
        }

        public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this Component component)
        {
            return OnCollisionEnter2DAsObservable(component.gameObject);
        }

        public static IObservable<Collision2D> OnCollisionStay2DAsObservable(this Component component)
        {
            return OnCollisionStay2DAsObservable(component.gameObject);
        }

        public static IObservable<Collision2D> OnCollisionExit2DAsObservable(this Component component)
        {
            return OnCollisionExit2DAsObservable(component.gameObject);
        }

        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this GameObject gameObject)
        {
            return GetOrAdd<ObservableTrigger2DTrigger>(gameObject).OnTriggerEnter2DAsObservable();
        }

        public static IObservable<Collider2D> OnTriggerExit2DAsObservable(this GameObject gameObject)
        {
            return GetOrAdd<ObservableTrigger2DTrigger>(gameObject).OnTriggerExit2DAsObservable();
        }

        public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this GameObject gameObject)
        {
            return GetOrAdd<ObservableCollision2DTrigger>(gameObject).OnCollisionEnter2DAsObservable();
        }

        public static IObservable<Collision2D> OnCollisionStay2DAsObservable(this GameObject gameObject)
        {
            return GetOrAdd<ObservableCollision2DTrigger>(gameObject).OnCollisionStay2DAsObservable();
        }

        public static IObservable<Collision2D> OnCollisionExit2DAsObservable(this GameObject gameObject)
        {
            return GetOrAdd<ObservableCollision2DTrigger>(gameObject).OnCollisionExit2DAsObservable();
        }

        /// <summary>Ends the stream when target's GameObject is disabled or destroyed (at once if target is gone).</summary>
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            if (target == null) return System.Reactive.Linq.Observable.Empty<T>();
            return System.Reactive.Linq.Observable.TakeUntil(source, GetOrAdd<ObservableEnableTrigger>(target.gameObject).OnDisableAsObservable());
        }

        /// <summary>Disposes disposable when component's GameObject is destroyed (at once if it already is).</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            // UniRx also watches a GameObject that is inactive and whose trigger has not woken,
            // since Unity gives such an object no OnDestroy; here the trigger is only added.
            GetOrAdd<ObservableDestroyTrigger>(component.gameObject).AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
