// Stand-in for Unity's UI Button (UnityEngine.UI): a Selectable. The scenes' onClick wiring is played by the
// host's `tap` command, which calls the handler itself.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
