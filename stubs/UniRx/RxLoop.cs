// Stand-in for UniRx's main-thread machinery (MainThreadScheduler, MainThreadDispatcher, frame streams).
// Time operators run on a virtual-time scheduler advanced to the scaled Time.time in EngineLoop.OnBeforeUpdate,
// so timeScale 0 pauses them; frame operators tick once per EngineLoop frame (EveryFixedUpdate per fixed step);
// coroutines of FromCoroutine/SelectMany run on a hidden DontDestroyOnLoad "MainThreadDispatcher" object.
// All of it is dropped on EngineLoop.OnReset. Does not do threads, ThreadPool schedulers or real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
    /// <summary>Hidden MonoBehaviour on which UniRx runs coroutines.</summary>
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
    }

    internal static class RxLoop
    {
        sealed class Entry
        {
            public Action Action;
            public bool Dead;
        }

        static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        static HistoricalScheduler scheduler;
        static readonly List<Entry> frameEntries = new List<Entry>();
        static readonly List<Entry> fixedEntries = new List<Entry>();
        static MainThreadDispatcher dispatcher;

        /// <summary>Hooks the engine events (idempotent; called by every entry point, so it survives Reset).</summary>
        internal static void Ensure()
        {
            EngineLoop.OnReset -= OnReset;
            EngineLoop.OnReset += OnReset;
            EngineLoop.OnBeforeUpdate -= Tick;
            EngineLoop.OnBeforeUpdate += Tick;
            EngineLoop.OnFixedStep -= FixedTick;
            EngineLoop.OnFixedStep += FixedTick;
        }

        static DateTimeOffset GameNow { get { return Epoch + TimeSpan.FromSeconds(Time.time); } }

        /// <summary>Virtual-time scheduler whose clock is the scaled game time.</summary>
        internal static IScheduler Scheduler
        {
            get
            {
                Ensure();
                if (scheduler == null) scheduler = new HistoricalScheduler(GameNow);
                return scheduler;
            }
        }

        internal static IDisposable OnFrame(Action action) { return Add(frameEntries, action); }

        internal static IDisposable OnFixed(Action action) { return Add(fixedEntries, action); }

        static IDisposable Add(List<Entry> list, Action action)
        {
            Ensure();
            var e = new Entry { Action = action };
            list.Add(e);
            return System.Reactive.Disposables.Disposable.Create(() =>
            {
                e.Dead = true;
                list.Remove(e);
            });
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            Ensure();
            if (dispatcher == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                UnityEngine.Object.DontDestroyOnLoad(go);
                dispatcher = go.AddComponent<MainThreadDispatcher>();
            }
            return dispatcher.StartCoroutine(routine);
        }

        static void Tick()
        {
            if (scheduler != null)
            {
                var now = GameNow;
                if (now < scheduler.Now) scheduler = new HistoricalScheduler(now); // clock went back: engine was reset
                else scheduler.AdvanceTo(now);
            }
            Run(frameEntries);
        }

        static void FixedTick()
        {
            Run(fixedEntries);
        }

        static void Run(List<Entry> list)
        {
            foreach (var e in list.ToArray())
                if (!e.Dead) e.Action();
        }

        static void OnReset()
        {
            scheduler = null;
            foreach (var e in frameEntries) e.Dead = true;
            foreach (var e in fixedEntries) e.Dead = true;
            frameEntries.Clear();
            fixedEntries.Clear();
            dispatcher = null;
            MessageBroker.ClearDefault();
            Ensure();
        }
    }
}
