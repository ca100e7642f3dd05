// Stand-in for Unity's Collider2D (UnityEngine): the base of BoxCollider2D, with isTrigger, offset,
// the body it belongs to (on its object or a parent) and its axis-aligned world bounds.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Vector2 offset;

        protected Collider2D()
        {
            Physics2D.Register(this);
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>World bounds from the position, the offset and the lossy scale; rotation is ignored.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = LocalSize();
                Vector3 center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
            }
        }

        /// <summary>The shape's size in local units.</summary>
        internal abstract Vector2 LocalSize();
    }
}
