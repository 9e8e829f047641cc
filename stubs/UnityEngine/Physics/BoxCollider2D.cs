// Stands in for UnityEngine.BoxCollider2D: a box of size (default 1x1) around offset, scaled by the
// transform's lossy scale. A rotated box is tested as the axis-aligned box around it.
// Does not do: edgeRadius, autoTiling.
using System;

namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape2D WorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float hx = Math.Abs(m_Size.x * s.x) * 0.5f, hy = Math.Abs(m_Size.y * s.y) * 0.5f;
            Vector3 right = t.rotation * Vector3.right;
            float c = Math.Abs(right.x), sn = Math.Abs(right.y);
            return Shape2D.Box(WorldCenter(), new Vector2(c * hx + sn * hy, sn * hx + c * hy));
        }
    }
}
