// Stand-in for Unity's GraphicRaycaster (UnityEngine.UI): a Behaviour the screens switch on and
// off with their Canvas; clicks reach handlers through the host's `tap` command instead.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
