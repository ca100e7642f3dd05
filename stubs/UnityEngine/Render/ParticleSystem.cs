// Stand-in for Unity's ParticleSystem (UnityEngine): Play, Stop and Emit do nothing. There is no
// simulation and nothing is drawn, so Emit has no particles to make.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }

        public void Stop() { }

        public void Emit(int count) { }
    }
}
