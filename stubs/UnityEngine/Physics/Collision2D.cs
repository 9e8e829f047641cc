// Stands in for UnityEngine.Collision2D: what OnCollisionEnter2D/Stay2D/Exit2D receive. collider,
// rigidbody, gameObject and transform are the OTHER side (gameObject is the other's Rigidbody2D
// object if it has one, else its collider's object, as in Unity); otherCollider/otherRigidbody are
// the receiver's. contacts holds one point on Enter/Stay and none on Exit.
// Does not do: impulses, relativeVelocity, GetContacts.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;
        internal Rigidbody2D m_Rigidbody;
        internal Rigidbody2D m_OtherRigidbody;
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];

        public Collider2D collider => m_Collider;
        public Collider2D otherCollider => m_OtherCollider;
        public Rigidbody2D rigidbody => m_Rigidbody;
        public Rigidbody2D otherRigidbody => m_OtherRigidbody;
        public ContactPoint2D[] contacts => m_Contacts;
        public int contactCount => m_Contacts.Length;

        public GameObject gameObject =>
            m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider != null ? m_Collider.gameObject : null;

        public Transform transform
        {
            get { var go = gameObject; return go != null ? go.transform : null; }
        }
    }
}
