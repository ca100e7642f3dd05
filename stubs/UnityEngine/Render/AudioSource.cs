// Stand-in for Unity's AudioSource (UnityEngine): holds its clip. There is no sound, so PlayOneShot does
// nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>A one-shot does not change clip; with no sound there is nothing else to do.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}
