// Stand-in for UnityEngine.CanvasGroup (Unity UI): keeps the alpha set on a group of UI parts.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
