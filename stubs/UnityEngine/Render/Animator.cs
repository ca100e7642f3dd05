// Stand-in for Unity's Animator (UnityEngine): a Behaviour the flappy player switches off when it
// crashes. It plays no animation.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
