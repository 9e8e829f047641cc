// Stands in for UnityEngine.Animator. It records parameters (floats, bools, triggers) and,
// from a small table the host gives (extra AddState/AddBehaviour), plays named states: when a
// trigger is set or a bool is true for a table entry's parameter, in the
// animator update after Update (EngineLoop.OnAfterUpdate) the current state exits (OnStateExit),
// the new one enters (OnStateEnter on the StateMachineBehaviours),
// animation events are sent with GameObject.SendMessage once the state's scaled time passes theirs,
// and after `length` seconds (or when its bool goes false) the state exits back to
// "Base Layer.Idle" (which has no callbacks). It only acts while its GameObject is active in the
// hierarchy, it is enabled and not destroyed. Nothing is sampled, blended or drawn; there are no
// transition times, layers above 0, or exit-time conditions. Behaviours are shared, not copied,
// by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public const string IdleState = "Base Layer.Idle";

        [Serializable]
        class StateEntry
        {
            public string param;
            public string state;
            public float length;
            public List<AnimationEvent> events = new List<AnimationEvent>();
        }

        [Serializable]
        class BehaviourEntry
        {
            public StateMachineBehaviour behaviour;
            public string state;
        }

        public float speed = 1f;
        [SerializeField] List<StateEntry> states = new List<StateEntry>();
        [SerializeField] List<BehaviourEntry> behaviours = new List<BehaviourEntry>();

        [NonSerialized] Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] HashSet<int> triggers = new HashSet<int>();
        [NonSerialized] StateEntry current;
        [NonSerialized] float elapsed;
        [NonSerialized] int nextEvent;
        [NonSerialized] int generation;

        static readonly List<Animator> live = new List<Animator>();

        public Animator()
        {
            live.Add(this);
            EngineLoop.OnAfterUpdate -= TickAll;
            EngineLoop.OnAfterUpdate += TickAll;
            EngineLoop.OnReset -= ClearAll;
            EngineLoop.OnReset += ClearAll;
        }

        public static int StringToHash(string name) => StringHash.Fnv1a(name);

        // ---- host table (extras) ----

        /// <summary>Extra: setting trigger/bool `param` plays state `stateFullPath` for `length` seconds (0 = until replaced).</summary>
        public void AddState(string param, string stateFullPath, float length, params AnimationEvent[] events)
        {
            var e = new StateEntry { param = param, state = stateFullPath, length = length };
            if (events != null) e.events.AddRange(events);
            e.events.Sort((a, b) => a.time.CompareTo(b.time));
            states.Add(e);
        }

        /// <summary>Extra: a behaviour called for every table state, or only for `stateFullPath` when given.</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour, string stateFullPath = null)
        {
            behaviours.Add(new BehaviourEntry { behaviour = behaviour, state = stateFullPath });
        }

        /// <summary>Extra: full path of the state playing now.</summary>
        public string currentStateName => current != null ? current.state : IdleState;

        // ---- Unity API ----

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var b in behaviours)
                if (b.behaviour is T t) return t;
            return null;
        }

        public void SetTrigger(int id) => triggers.Add(id);
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public void SetFloat(int id, float value) => floats[id] = value;

        /// <summary>Back to Idle with all parameters cleared; no callbacks, as a rebind restarts the graph.</summary>
        public void Rebind()
        {
            floats.Clear(); bools.Clear(); triggers.Clear();
            current = null;
            elapsed = 0f;
            generation++;
        }

        AnimatorStateInfo Info(StateEntry e) => new AnimatorStateInfo
        {
            fullPathHash = StringToHash(e != null ? e.state : IdleState),
        };

        // ---- per-frame update ----

        static void ClearAll() => live.Clear();

        static void TickAll()
        {
            foreach (var a in live.ToArray())
            {
                if (a == null) { live.Remove(a); continue; }
                var go = a.gameObject;
                if (go == null || !go.activeInHierarchy || !a.enabled) continue;
                a.Tick(Time.deltaTime * a.speed);
            }
        }

        void Tick(float dt)
        {
            StateEntry next = Choose();
            if (next != null) Enter(next);
            else if (current != null && bools.ContainsKey(StringToHash(current.param)) && !GetBool(current.param))
            {
                Exit();
                return;
            }
            if (current == null) return;

            int gen = generation;
            elapsed += dt;
            while (current != null && nextEvent < current.events.Count && current.events[nextEvent].time <= elapsed)
            {
                var ev = current.events[nextEvent++];
                gameObject.SendMessage(ev.functionName, ev.Argument());
                if (gen != generation || this == null) return;
            }
            if (current != null && current.length > 0f && elapsed >= current.length) Exit();
        }

        StateEntry Choose()
        {
            foreach (var e in states)
            {
                int id = StringToHash(e.param);
                if (triggers.Remove(id)) return e;
                if (GetBool(id) && current != e) return e;
            }
            return null;
        }

        IEnumerable<StateMachineBehaviour> BehavioursOf(StateEntry e)
        {
            var list = new List<StateMachineBehaviour>();
            foreach (var b in behaviours)
                if (b.behaviour != null && (b.state == null || b.state == e.state)) list.Add(b.behaviour);
            return list;
        }

        void Enter(StateEntry e)
        {
            if (current != null) Exit();
            generation++;
            current = e;
            elapsed = 0f;
            nextEvent = 0;
            var info = Info(e);
            foreach (var b in BehavioursOf(e)) b.OnStateEnter(this, info, 0);
        }

        void Exit()
        {
            var old = current;
            var info = Info(old);
            generation++;
            current = null;
            elapsed = 0f;
            foreach (var b in BehavioursOf(old)) b.OnStateExit(this, info, 0);
        }
    }
}
