// Stands in for UnityEngine.CircleCollider2D: a circle of radius (default 0.5) around offset,
// scaled by the larger of the transform's lossy x/y scale. Does not do: anything more.
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(WorldCenter(), Math.Abs(m_Radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }
}
