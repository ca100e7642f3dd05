// Stand-in for Unity's AudioSource (UnityEngine): holds its clip and volume and whether Play was called
// since the last Stop. There is no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        private float m_Volume = 1f;
        private bool playing;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = clip != null;
        }

        /// <summary>A one-shot does not change clip or isPlaying; with no sound there is nothing else to do.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
