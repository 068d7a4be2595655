// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): keeps how the canvas is to be scaled to the screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}
