// Stand-in for Unity's Selectable (UnityEngine.UI): the base of Button and InputField, holding
// whether the control takes clicks.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
}
