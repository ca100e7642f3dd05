// Stand-in for Unity's Canvas (UnityEngine): a Behaviour the screens and dialogs switch on and off.
// Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
