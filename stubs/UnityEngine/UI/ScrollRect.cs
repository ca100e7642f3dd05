// Stand-in for Unity's ScrollRect (UnityEngine.UI): the content it scrolls, the normalized scroll
// position (1 = top) and the drag velocity that StopMovement clears. Nothing scrolls by itself.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;

        public Vector2 velocity;

        private float m_VerticalNormalizedPosition = 1f;

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }
    }
}
