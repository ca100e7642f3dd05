// Stand-in for Unity's RectTransformUtility (UnityEngine): conversions between screen points and UI
// rects by plain arithmetic, taking a UI object's world position as its place in screen pixels
// (the camera is not used for UI rects; rotation is ignored).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to rect's pivot, in rect's local units; always true.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position;
            Vector3 scale = rect.lossyScale;
            localPoint = new Vector2((screenPoint.x - origin.x) / scale.x, (screenPoint.y - origin.y) / scale.y);
            return true;
        }

        /// <summary>Through the camera when there is one; without one the world point is already in pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
                return new Vector2(worldPoint.x, worldPoint.y);
            Vector3 p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }
    }
}
