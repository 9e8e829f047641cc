// Stands in for UnityEngine.Rigidbody2D: a body the physics stand-in moves each fixed step while
// simulated: velocity += (Physics2D.gravity * gravityScale + forces / mass) * dt, then drag
// (v *= 1 / (1 + drag * dt)), then position += velocity * dt.
// Registers itself with the physics stand-in when created.
// Does not do: rotation/angular motion, body types (kinematic/static), collision response other than
// landing on a solid collider under gravity (see PhysicsWorld2D), sleeping, interpolation, constraints.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] bool m_Simulated = true;

        // run-time state, not copied by Instantiate
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] Vector2 m_Force;

        public Rigidbody2D()
        {
            PhysicsWorld2D.Register(this);
        }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public float gravityScale { get { return m_GravityScale; } set { m_GravityScale = value; } }

        /// <summary>Off: the body does not move and its colliders take no part in contacts or queries.</summary>
        public bool simulated { get { return m_Simulated; } set { m_Simulated = value; } }

        public Vector2 position
        {
            get { return transform.position; }
            set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) m_Velocity += force / SafeMass;
            else m_Force += force;
        }

        float SafeMass => m_Mass > 0f ? m_Mass : 1f;

        /// <summary>One fixed step of motion (called by the physics stand-in).</summary>
        internal void Integrate(float dt, Vector2 gravity)
        {
            m_Velocity += (gravity * m_GravityScale + m_Force / SafeMass) * dt;
            m_Force = Vector2.zero;
            if (m_Drag > 0f) m_Velocity *= 1f / (1f + m_Drag * dt);
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
            {
                position = position + m_Velocity * dt;
            }
        }
    }
}
