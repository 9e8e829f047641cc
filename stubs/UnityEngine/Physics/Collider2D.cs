// Stands in for UnityEngine.Collider2D: the base of the 2D colliders (a Behaviour, so it has
// enabled). offset, isTrigger, bounds (world axis-aligned box), attachedRigidbody (the nearest
// Rigidbody2D on this object or a parent). Registers itself with the physics stand-in when
// created; the fixed step and the Physics2D queries find it there.
// Does not do: physics materials, density, composite/used-by-effector flags, shape casts of its own.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] bool m_IsTrigger;

        public Collider2D()
        {
            PhysicsWorld2D.Register(this);
        }

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>World axis-aligned box around the collider; z is the transform's z, depth 0.</summary>
        public Bounds bounds
        {
            get
            {
                Shape2D s = WorldShape();
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), new Vector3(s.half.x * 2f, s.half.y * 2f, 0f));
            }
        }

        /// <summary>World centre of the collider: offset scaled and rotated with the transform.</summary>
        internal Vector2 WorldCenter()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 local = new Vector3(m_Offset.x * s.x, m_Offset.y * s.y, 0f);
            return t.position + t.rotation * local;
        }

        /// <summary>The collider as the physics stand-in tests it; subclasses give box or circle.</summary>
        internal virtual Shape2D WorldShape() => Shape2D.Box(WorldCenter(), Vector2.zero);
    }
}
