// Stands in for UnityEngine.RaycastHit2D: one hit of a Physics2D cast: rigidbody (the collider's
// attached Rigidbody2D) and distance along the cast.
// Does not do: anything more.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal float m_Distance;

        public float distance { get { return m_Distance; } }
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
    }
}
