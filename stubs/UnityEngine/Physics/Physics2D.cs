// Stands in for UnityEngine.Physics2D: the scene queries (Raycast, CircleCast, OverlapBox)
// over the live colliders, under a layer mask or a ContactFilter2D, results nearest
// first; a zero direction or zero distance tests only what overlaps the start. Also the layer
// collision matrix (IgnoreLayerCollision; default: all layers collide) and gravity.
// gravity is Unity's default, (0, -9.81), applied times each body's gravityScale (top-down bodies
// keep 0). Reset (EngineLoop.OnReset) clears the matrix and restores gravity.
// Does not do: angles of query boxes beyond their bounding box, BoxCast/CapsuleCast/Linecast,
// the *All/*NonAlloc variants, queriesHitTriggers/queriesStartInColliders switches (both on).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        internal static readonly Vector2 DefaultGravity = new Vector2(0f, -9.81f);
        public static Vector2 gravity = DefaultGravity;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            PhysicsWorld2D.Hook();
            PhysicsWorld2D.ignoreLayers[layer1 & 31, layer2 & 31] = ignore;
            PhysicsWorld2D.ignoreLayers[layer2 & 31, layer1 & 31] = ignore;
        }

        // ---- ray ----
        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = Mathf.Infinity) =>
            Fill(Cast(origin, 0f, direction, distance, contactFilter.Accepts), results);

        // ---- circle cast ----
        public static int CircleCast(Vector2 origin, float radius, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = Mathf.Infinity) =>
            Fill(Cast(origin, radius, direction, distance, contactFilter.Accepts), results);

        // ---- overlaps ----
        /// <summary>A collider touching or overlapping the box (angle in degrees turns the box; its bounding box is used).</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            float hx = Math.Abs(size.x) * 0.5f, hy = Math.Abs(size.y) * 0.5f;
            float rad = angle * Mathf.Deg2Rad, c = Math.Abs((float)Math.Cos(rad)), s = Math.Abs((float)Math.Sin(rad));
            return Overlap(Shape2D.Box(point, new Vector2(c * hx + s * hy, s * hx + c * hy)), layerMask);
        }

        // ---- helpers ----
        static bool OnLayers(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        static Collider2D Overlap(Shape2D query, int layerMask)
        {
            foreach (var e in PhysicsWorld2D.Gather())
                if (OnLayers(e.collider, layerMask) && e.shape.Overlaps(query)) return e.collider;
            return null;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, Func<Collider2D, bool> accept)
        {
            Vector2 dir = direction.normalized;
            if (float.IsNaN(distance) || distance < 0f) distance = 0f;
            var hits = new List<RaycastHit2D>();
            foreach (var e in PhysicsWorld2D.Gather())
            {
                if (!accept(e.collider)) continue;
                float t = e.shape.Cast(origin, radius, dir, distance);
                if (t < 0f) continue;
                hits.Add(new RaycastHit2D
                {
                    m_Collider = e.collider, m_Distance = t,
                });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static int Fill(List<RaycastHit2D> hits, RaycastHit2D[] results)
        {
            if (results == null) return 0;
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }
    }
}
