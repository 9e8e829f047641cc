// Stands in for UnityEngine.Collision2D: what OnCollisionEnter2D/Stay2D/Exit2D receive. rigidbody
// and gameObject are the OTHER side (gameObject is the other's Rigidbody2D object if it has one,
// else its collider's object, as in Unity). contacts holds one point on Enter/Stay and none on Exit.
// Does not do: impulses, relativeVelocity, GetContacts.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Rigidbody2D m_Rigidbody;
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

        public Rigidbody2D rigidbody => m_Rigidbody;
        public ContactPoint2D[] contacts => m_Contacts;

        public GameObject gameObject =>
            m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider != null ? m_Collider.gameObject : null;
    }
}
