// Stand-in for Unity's Sprite (UnityEngine): a blank image with a pixel rect, a pivot and pixels per
// unit, from which its world-space bounds follow. Art is missing, so every sprite is a placeholder.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit;

        /// <summary>A blank 100x100 pixel sprite, pivot in the centre, 100 pixels per unit.</summary>
        public Sprite() : this(new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f)
        {
        }

        private Sprite(Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            m_Rect = rect;
            m_Pivot = pivot;
            m_PixelsPerUnit = pixelsPerUnit;
        }

        public Rect rect { get { return m_Rect; } }

        /// <summary>Bounds in the sprite's local space (units), around its pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
                Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
                return new Bounds(center, size);
            }
        }
    }
}
