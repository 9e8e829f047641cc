// Part of the Physics2D stand-in (not a Unity type): a collider in world space as an axis-aligned
// box (center, half extents) or a circle (center, radius), with the overlap, contact and cast maths
// the fixed step and Physics2D queries use. Touching counts as overlapping. A circle only meets
// boxes: the game's circles are bullets, whose layers never meet each other or take queries.
using System;

namespace UnityEngine
{
    internal struct Shape2D
    {
        public bool circle;
        public Vector2 center;
        public Vector2 half;   // half extents; for a circle (radius, radius)
        public float radius;

        public static Shape2D Box(Vector2 center, Vector2 half) =>
            new Shape2D { circle = false, center = center, half = new Vector2(Math.Abs(half.x), Math.Abs(half.y)) };

        public static Shape2D Circle(Vector2 center, float radius) =>
            new Shape2D { circle = true, center = center, radius = radius, half = new Vector2(radius, radius) };

        public Vector2 min => center - half;
        public Vector2 max => center + half;

        public bool AabbOverlaps(Shape2D o) =>
            Math.Abs(center.x - o.center.x) <= half.x + o.half.x && Math.Abs(center.y - o.center.y) <= half.y + o.half.y;

        /// <summary>Nearest point of this box to p (p itself when inside).</summary>
        public Vector2 ClosestPoint(Vector2 p)
        {
            return new Vector2(Mathf.Clamp(p.x, center.x - half.x, center.x + half.x), Mathf.Clamp(p.y, center.y - half.y, center.y + half.y));
        }

        public bool Overlaps(Shape2D o)
        {
            if (!AabbOverlaps(o)) return false;
            if (!circle && !o.circle) return true;
            Shape2D box = circle ? o : this, c = circle ? this : o;
            return (box.ClosestPoint(c.center) - c.center).sqrMagnitude <= c.radius * c.radius;
        }

        /// <summary>
        /// Contact of this shape with other, as this shape receives it: point = midpoint of the two
        /// centres clipped into the overlap of their boxes; normal = unit vector from other toward this.
        /// </summary>
        public void ContactWith(Shape2D other, out Vector2 point, out Vector2 normal)
        {
            Vector2 lo = Vector2.Max(min, other.min), hi = Vector2.Min(max, other.max);
            Vector2 mid = (center + other.center) * 0.5f;
            point = new Vector2(Mathf.Clamp(mid.x, Math.Min(lo.x, hi.x), Math.Max(lo.x, hi.x)), Mathf.Clamp(mid.y, Math.Min(lo.y, hi.y), Math.Max(lo.y, hi.y)));

            Vector2 n;
            if (circle) n = center - other.ClosestPoint(center);       // other is a box
            else if (other.circle) n = ClosestPoint(other.center) - other.center;
            else n = Vector2.zero;
            if (n.sqrMagnitude < 1e-12f)
            {
                // boxes, or a centre inside the box: the axis of least penetration
                Vector2 d = center - other.center;
                float px = half.x + other.half.x - Math.Abs(d.x);
                float py = half.y + other.half.y - Math.Abs(d.y);
                n = px < py ? new Vector2(d.x >= 0f ? 1f : -1f, 0f) : new Vector2(0f, d.y >= 0f ? 1f : -1f);
            }
            normal = n.normalized;
        }

        /// <summary>
        /// Sweeps a circle of castRadius (0 = a ray) from origin along unit dir up to maxDist; returns
        /// the first distance at which it touches this box, or -1. Starting inside counts as 0.
        /// </summary>
        public float Cast(Vector2 origin, float castRadius, Vector2 dir, float maxDist)
        {
            float t;
            if (Overlaps(Circle(origin, castRadius)))
                t = 0f;
            else if (dir.sqrMagnitude == 0f || maxDist <= 0f)
                t = -1f;
            else
            {
                t = Earliest(-1f, RayBox(origin, dir, center, new Vector2(half.x + castRadius, half.y)));
                t = Earliest(t, RayBox(origin, dir, center, new Vector2(half.x, half.y + castRadius)));
                if (castRadius > 0f)
                    for (int i = 0; i < 4; i++)
                    {
                        Vector2 corner = center + new Vector2((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y);
                        t = Earliest(t, RayCircle(origin, dir, corner, castRadius));
                    }
            }
            return t > maxDist ? -1f : t;
        }

        static float Earliest(float a, float b) => a < 0f ? b : b < 0f ? a : Math.Min(a, b);

        /// <summary>First t >= 0 where origin + dir*t enters the circle, or -1.</summary>
        static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, a = d.sqrMagnitude;
            if (cc <= 0f) return 0f;
            if (b > 0f) return -1f;
            float disc = b * b - a * cc;
            if (disc < 0f) return -1f;
            return (-b - (float)Math.Sqrt(disc)) / a;
        }

        /// <summary>First t >= 0 where origin + dir*t enters the box (slabs), or -1.</summary>
        static float RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x - c.x : o.y - c.y, da = axis == 0 ? d.x : d.y, ha = axis == 0 ? h.x : h.y;
                if (Math.Abs(da) < 1e-12f)
                {
                    if (Math.Abs(oa) > ha) return -1f;
                    continue;
                }
                float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }
    }
}
