// Stand-in for Unity's BoxCollider2D (UnityEngine): a box of `size` (local units, 1x1 by default)
// around the object's position plus offset.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 LocalSize()
        {
            return size;
        }
    }
}
