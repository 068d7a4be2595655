// Stand-in for UnityEngine.Canvas (Unity UI): the root of a UI tree; keeps its sorting order and spans the screen.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        /// <summary>Nothing is drawn here, so there is no pending canvas work to finish.</summary>
        public static void ForceUpdateCanvases() { }
    }
}
