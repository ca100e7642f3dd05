// Stand-in for Unity's Texture2D (UnityEngine): a blank texture that only knows its size.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        private readonly int w;
        private readonly int h;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
        }

        public int width { get { return w; } }

        public int height { get { return h; } }
    }
}
