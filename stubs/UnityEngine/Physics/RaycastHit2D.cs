// Stands in for UnityEngine.RaycastHit2D: one hit of a Physics2D cast: collider, rigidbody (the
// collider's attached Rigidbody2D), transform (the rigidbody's, else the collider's), point on the
// collider, surface normal, distance along the cast, fraction of the cast length, centroid (centre
// of the cast shape at the hit). Converts to bool: true when something was hit.
// Does not do: anything more.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Vector2 m_Centroid;
        internal float m_Distance;
        internal float m_Fraction;

        public Collider2D collider => m_Collider;
        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
        public Vector2 centroid { get { return m_Centroid; } set { m_Centroid = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public float fraction { get { return m_Fraction; } set { m_Fraction = value; } }
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;

        public Transform transform
        {
            get
            {
                var rb = rigidbody;
                if (rb != null) return rb.transform;
                return m_Collider != null ? m_Collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }
}
