// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles; a system plays from the start until stopped.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.isPlaying = false;
        }
    }
}
