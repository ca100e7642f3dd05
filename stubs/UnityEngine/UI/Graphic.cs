// Stand-in for Unity's Graphic (UnityEngine.UI): the base of Text and Image, holding the colour
// and giving the RectTransform it is drawn in. Nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }
}
