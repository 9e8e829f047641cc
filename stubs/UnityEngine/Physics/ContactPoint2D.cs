// Stands in for UnityEngine.ContactPoint2D: one contact of a 2D collision as the receiver sees it:
// point (in world space, inside the overlap), normal (unit, from the other collider toward the
// receiver). Does not do: colliders, impulses, separation, relative velocity.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;

        public Vector2 point => m_Point;
        public Vector2 normal => m_Normal;
    }
}
