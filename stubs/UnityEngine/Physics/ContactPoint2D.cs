// Stands in for UnityEngine.ContactPoint2D: one contact of a 2D collision as the receiver sees it:
// point (in world space, inside the overlap), normal (unit, from the other collider toward the
// receiver), collider (the other one), otherCollider (the receiver's). Does not do: impulses,
// separation, relative velocity.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;

        public Vector2 point => m_Point;
        public Vector2 normal => m_Normal;
        public Collider2D collider => m_Collider;
        public Collider2D otherCollider => m_OtherCollider;
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
    }
}
