// Stand-in for Unity's Camera (UnityEngine): an orthographic camera looking down -z at its
// position, filling the Screen. Camera.main is the first active camera tagged "MainCamera" (else any
// active camera, else null). Nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled)
                        continue;
                    if (cam.gameObject.tag == "MainCamera")
                        return cam;
                    if (any == null)
                        any = cam;
                }
                return any;
            }
        }

        /// <summary>Width over height: the screen's.</summary>
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>Screen pixels from the bottom-left corner; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float viewHeight = 2f * orthographicSize;
            float viewWidth = viewHeight * aspect;
            return new Vector3(
                (d.x / viewWidth + 0.5f) * Screen.width,
                (d.y / viewHeight + 0.5f) * Screen.height,
                d.z);
        }
    }
}
