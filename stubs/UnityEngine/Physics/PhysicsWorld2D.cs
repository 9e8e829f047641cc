// Part of the Physics2D stand-in (not a Unity type): the registry of colliders and bodies and the
// fixed step run on EngineLoop.OnFixedStep. Each step: simulated Rigidbody2Ds move; a body under
// gravity (gravityScale not 0) that moved down onto a solid collider of a layer it collides with
// stops there: it is set on that collider's top and its downward velocity zeroed. Then every
// live collider (enabled, on an active scene object, its body simulated) is overlap-tested against
// the others where at least one side has a Rigidbody2D and the two do not share it, and their layers
// collide; then Enter/Stay/Exit messages go out by GameObject.SendMessage to the collider's object
// and its body's object: OnTrigger*2D(Collider2D other) when either is a trigger, else
// OnCollision*2D(Collision2D). A pair that stops touching or whose collider goes away gets Exit.
// Does not do: any other collision response (nothing else is pushed apart or stopped), continuous
// detection, sleeping, anything not listed above.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld2D
    {
        // A live collider in this step, with what the step and the queries need.
        internal struct Entry
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Shape2D shape;
            public int layer;
            public int id;
            public bool trigger;
        }

        class Pair
        {
            public Collider2D a, b;       // a has the lower id
            public Rigidbody2D bodyA, bodyB;
            public bool trigger;
        }

        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        static int nextId;
        static Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();
        internal static readonly bool[,] ignoreLayers = new bool[32, 32];

        internal static void Register(Collider2D c)
        {
            Hook();
            colliders.Add(c);
            ids[c] = ++nextId;
        }

        internal static void Register(Rigidbody2D rb)
        {
            Hook();
            bodies.Add(rb);
        }

        /// <summary>Subscribes to the engine loop; safe to call any number of times.</summary>
        internal static void Hook()
        {
            EngineLoop.OnFixedStep -= Step;
            EngineLoop.OnFixedStep += Step;
            EngineLoop.OnReset -= Clear;
            EngineLoop.OnReset += Clear;
        }

        static void Clear()
        {
            colliders.Clear();
            bodies.Clear();
            ids.Clear();
            contacts.Clear();
            Array.Clear(ignoreLayers, 0, ignoreLayers.Length);
            Physics2D.gravity = Physics2D.DefaultGravity;
        }

        /// <summary>Roots of the live scene hierarchies (prefabs are not among them).</summary>
        static HashSet<GameObject> SceneObjects()
        {
            var set = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
            foreach (var go in EngineLoop.AllObjects) set.Add(go);
            return set;
        }

        static bool InScene(Component c, HashSet<GameObject> scene)
        {
            Transform t = c.transform;
            while (t.parent != null) t = t.parent;
            return scene.Contains(t.gameObject);
        }

        /// <summary>Every collider taking part now (stale registry entries are dropped on the way).</summary>
        internal static List<Entry> Gather()
        {
            var scene = SceneObjects();
            var list = new List<Entry>();
            colliders.RemoveAll(c => c == null);
            foreach (var c in colliders)
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || !InScene(c, scene)) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                list.Add(new Entry
                {
                    collider = c, body = rb, shape = c.WorldShape(), layer = c.gameObject.layer,
                    id = ids.TryGetValue(c, out int id) ? id : 0, trigger = c.isTrigger,
                });
            }
            return list;
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var scene = SceneObjects();
            bodies.RemoveAll(b => b == null);
            var falling = new List<Rigidbody2D>();
            foreach (var rb in bodies.ToArray())
            {
                if (rb == null || !rb.simulated || !rb.gameObject.activeInHierarchy || !InScene(rb, scene)) continue;
                rb.Integrate(dt, Physics2D.gravity);
                if (rb.gravityScale != 0f && Physics2D.gravity != Vector2.zero && rb.velocity.y < 0f) falling.Add(rb);
            }

            var live = Gather();
            bool landed = false;
            foreach (var rb in falling) landed |= Land(rb, live, -rb.velocity.y * dt);
            if (landed) live = Gather();
            var now = new Dictionary<long, Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                Entry a = live[i];
                if (a.body == null) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i) continue;
                    Entry b = live[j];
                    if (b.body != null && j < i) continue;          // that pair was seen from b
                    if (b.body != null && ReferenceEquals(a.body, b.body)) continue;
                    if (ignoreLayers[a.layer & 31, b.layer & 31]) continue;
                    if (!a.shape.Overlaps(b.shape)) continue;
                    Entry lo = a.id <= b.id ? a : b, hi = a.id <= b.id ? b : a;
                    now[((long)lo.id << 32) | (uint)hi.id] = new Pair
                    {
                        a = lo.collider, b = hi.collider, bodyA = lo.body, bodyB = hi.body, trigger = a.trigger || b.trigger,
                    };
                }
            }

            // Work out the messages first, then send them: receivers may change the world.
            var shapes = new Dictionary<object, Shape2D>(ReferenceEqualityComparer.Instance);
            foreach (var e in live) shapes[e.collider] = e.shape;
            var events = new List<Action>();
            foreach (var kv in contacts)
            {
                if (now.TryGetValue(kv.Key, out Pair p) && p.trigger == kv.Value.trigger) continue;
                Pair old = kv.Value;
                events.Add(() => Send(old, "Exit", shapes));
            }
            foreach (var kv in now)
            {
                Pair p = kv.Value;
                string phase = contacts.TryGetValue(kv.Key, out Pair old) && old.trigger == p.trigger ? "Stay" : "Enter";
                events.Add(() => Send(p, phase, shapes));
            }
            contacts = now;
            foreach (var e in events) e();
        }

        /// <summary>
        /// A body whose solid collider overlaps a solid collider of a colliding layer, and whose bottom
        /// was at or above that collider's top (within tolerance) before it fell by fall this step, is
        /// set on that top (skin inside, so it still touches) and loses its downward velocity.
        /// </summary>
        static bool Land(Rigidbody2D rb, List<Entry> live, float fall)
        {
            const float skin = 1e-3f, tolerance = 1e-2f;
            foreach (var a in live)
            {
                if (!ReferenceEquals(a.body, rb) || a.trigger) continue;
                foreach (var b in live)
                {
                    if (b.trigger || ReferenceEquals(b.body, rb) || ignoreLayers[a.layer & 31, b.layer & 31]) continue;
                    if (!a.shape.Overlaps(b.shape)) continue;
                    float lift = b.shape.max.y - a.shape.min.y;
                    if (lift > fall + tolerance) continue;   // it was already below that top
                    rb.position += new Vector2(0f, Math.Max(0f, lift - skin));
                    rb.velocity = new Vector2(rb.velocity.x, 0f);
                    return true;
                }
            }
            return false;
        }

        static void Send(Pair p, string phase, Dictionary<object, Shape2D> shapes)
        {
            bool touching = phase != "Exit";
            ContactPoint2D[] forA = new ContactPoint2D[0], forB = new ContactPoint2D[0];
            if (!p.trigger && touching)
            {
                Shape2D sa = shapes[p.a], sb = shapes[p.b];
                sa.ContactWith(sb, out Vector2 point, out Vector2 normal);
                forA = new[] { new ContactPoint2D { m_Point = point, m_Normal = normal } };
                forB = new[] { new ContactPoint2D { m_Point = point, m_Normal = -normal } };
            }
            Deliver(p.a, p.bodyA, p.b, p.bodyB, p.trigger, phase, forA);
            Deliver(p.b, p.bodyB, p.a, p.bodyA, p.trigger, phase, forB);
        }

        static void Deliver(Collider2D self, Rigidbody2D selfBody, Collider2D other, Rigidbody2D otherBody, bool trigger, string phase, ContactPoint2D[] contactsForSelf)
        {
            if (self == null) return;   // destroyed: nothing to tell it
            string name = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object arg = trigger
                ? (object)other
                : new Collision2D { m_Collider = other, m_Rigidbody = otherBody, m_Contacts = contactsForSelf };
            GameObject go = self.gameObject;
            if (go != null && go.activeInHierarchy) go.SendMessage(name, arg);
            if (selfBody != null)
            {
                GameObject bodyGo = selfBody.gameObject;
                if (bodyGo != null && !ReferenceEquals(bodyGo, go) && bodyGo.activeInHierarchy) bodyGo.SendMessage(name, arg);
            }
        }
    }
}
