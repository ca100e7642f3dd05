// Stand-in for Unity's Collision2D (UnityEngine): what OnCollisionEnter2D receives, seen from one of
// the two colliders: the other collider's object.
namespace UnityEngine
{
    public class Collision2D
    {
        private readonly Collider2D m_Collider;

        internal Collision2D(Collider2D collider)
        {
            m_Collider = collider;
        }

        public GameObject gameObject { get { return m_Collider.gameObject; } }
    }
}
