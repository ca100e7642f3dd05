// Stand-in for Unity's SpriteRenderer (UnityEngine): the sprite it shows and its world bounds, taken
// from the sprite's size and the object's position and scale (rotation ignored). Nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        /// <summary>Zero size at the object's position when there is no sprite, as in Unity.</summary>
        public Bounds bounds
        {
            get
            {
                if (sprite == null)
                    return new Bounds(transform.position, Vector3.zero);
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + Vector3.Scale(local.center, scale);
                Vector3 size = Vector3.Scale(local.size, scale);
                return new Bounds(center, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
            }
        }
    }
}
