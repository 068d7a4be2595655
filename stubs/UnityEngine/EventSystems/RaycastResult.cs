// Stand-in for UnityEngine.EventSystems.RaycastResult (Unity UI): one object hit under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
