// Stands in for UnityEngine.Bounds: an axis-aligned box (center, size).
// Does not do: extents/min/max, Contains/Intersects, Encapsulate, rays, closest points, Equals/ToString overrides.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center => m_Center;
        public Vector3 size => m_Extents * 2f;
    }
}
