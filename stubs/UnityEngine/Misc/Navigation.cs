// Stand-in for UnityEngine.AI.NavMesh, NavMeshHit and NavMeshAgent (Unity engine): there is no baked navigation mesh here; the
// plain stand-in world's walkable ground is the y=0 plane, so sampling answers the point of that plane under or over the source
// (within maxDistance); an agent moves its transform directly.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
    }
}
