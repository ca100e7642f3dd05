// Stand-in for Unity's ParticleSystem (UnityEngine): Play and Stop switch isPlaying. There is no
// simulation and nothing is drawn, so Emit has no particles to make.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }

        public void Stop() { playing = false; }

        public void Emit(int count) { }
    }
}
