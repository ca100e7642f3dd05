// Stand-in for Unity's UI Image (UnityEngine.UI): the sprite it shows, the fill amount (kept
// between 0 and 1) and SetNativeSize, which sizes the RectTransform to the sprite's pixel size.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public void SetNativeSize()
        {
            if (sprite == null)
                return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
