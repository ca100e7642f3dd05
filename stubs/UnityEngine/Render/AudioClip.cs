// Stand-in for Unity's AudioClip (UnityEngine): a named sound asset with no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
