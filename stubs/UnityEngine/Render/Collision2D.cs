// Stand-in for Unity's Collision2D (UnityEngine): what OnCollisionEnter2D receives, seen from one of
// the two colliders: the other collider, its object and transform.
namespace UnityEngine
{
    public class Collision2D
    {
        private readonly Collider2D m_Collider;

        internal Collision2D(Collider2D collider)
        {
            m_Collider = collider;
        }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get { return m_Collider; } }

        public GameObject gameObject { get { return m_Collider.gameObject; } }

        public Transform transform { get { return m_Collider.transform; } }
    }
}
