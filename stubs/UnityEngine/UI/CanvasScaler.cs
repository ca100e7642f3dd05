// Stand-in for Unity's CanvasScaler (UnityEngine.UI): a Behaviour the screens switch on and off
// with their Canvas; it scales nothing.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
    }
}
