// Stand-in for DOTween's core (DG.Tweening): Tween/Tweener, TweenCallback, LoopType, SetDelay, SetLoops,
// OnComplete, WaitForCompletion. Tweens advance each frame on the scaled Time.deltaTime in EngineLoop.OnAfterUpdate,
// interpolate linearly (no easing), capture their start value when they start (after the delay), and stop
// silently (no OnComplete) when their target Object is destroyed. All tweens are dropped on EngineLoop.OnReset.
// DOKill stops a target's tweens without OnComplete. Does not do easing curves, Sequences, Pause/Rewind, speed-based or
// relative tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal float elapsed;
        internal bool started;
        internal bool active;

        /// <summary>True until the tween completes or its target is destroyed.</summary>
        public bool IsActive() { return active; }

        /// <summary>Yield it in a coroutine to wait for the tween's end.</summary>
        public YieldInstruction WaitForCompletion() { return new WaitForTweenCompletion(this); }

        internal abstract void Begin();
        internal abstract void Apply(float fraction);
    }

    public class Tweener : Tween
    {
        readonly Action<Tweener> begin;
        internal Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action<Tweener> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        internal override void Begin() { begin(this); }

        internal override void Apply(float fraction) { apply(fraction); }
    }

    /// <summary>WaitForCompletion's result: a YieldInstruction that is also an IEnumerator, so the coroutine runner nests it.</summary>
    sealed class WaitForTweenCompletion : YieldInstruction, IEnumerator
    {
        readonly Tween tween;
        public WaitForTweenCompletion(Tween tween) { this.tween = tween; }
        public object Current { get { return null; } }
        public bool MoveNext() { return tween.IsActive(); }
        public void Reset() { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>loops -1 = forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static void Ensure()
        {
            EngineLoop.OnReset -= Clear;
            EngineLoop.OnReset += Clear;
            EngineLoop.OnAfterUpdate -= Update;
            EngineLoop.OnAfterUpdate += Update;
        }

        internal static void Add(Tween t)
        {
            Ensure();
            t.active = true;
            tweens.Add(t);
        }

        static void Clear()
        {
            foreach (var t in tweens) t.active = false;
            tweens.Clear();
            Ensure();
        }

        internal static int Kill(UnityEngine.Object target)
        {
            var killed = tweens.FindAll(t => t.target == target);
            foreach (var t in killed) Remove(t);
            return killed.Count;
        }

        static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (!ReferenceEquals(t.target, null) && t.target == null)
                {
                    Remove(t);
                    continue;
                }
                t.elapsed += dt;
                float run = t.elapsed - t.delay;
                if (run < 0) continue;
                if (!t.started)
                {
                    t.started = true;
                    t.Begin();
                }
                bool done = t.loops > 0 && run >= t.duration * t.loops;
                int loop;
                float fraction;
                if (done || t.duration <= 0)
                {
                    loop = Math.Max(t.loops - 1, 0);
                    fraction = 1;
                    done = t.loops > 0;
                }
                else
                {
                    loop = (int)(run / t.duration);
                    fraction = (run - loop * t.duration) / t.duration;
                }
                if (t.loopType == LoopType.Yoyo && loop % 2 == 1) fraction = 1 - fraction;
                t.Apply(fraction);
                if (!done) continue;
                Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }
    }
}
