// Stand-in for Unity's AudioSource (UnityEngine): there is no sound, so PlayOneShot does nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        /// <summary>With no sound there is nothing to do.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
