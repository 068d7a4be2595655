// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): scrolls its content inside the viewport by moving the content.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        /// <summary>The visible area; the ScrollRect's own rect when none is set.</summary>
        public RectTransform viewport { get; set; }

        /// <summary>
        /// 1 shows the top of the content and 0 its bottom (content no taller than the view reads 0).
        /// Setting places the content at that point, clamped to 0..1; content no taller than the view
        /// sits at the top.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get
            {
                Bounds(out float contentMin, out float hidden, out float viewMin);
                return hidden > 0 ? (viewMin - contentMin) / hidden : (viewMin > contentMin ? 1 : 0);
            }
            set
            {
                Bounds(out float contentMin, out float hidden, out float viewMin);
                float v = hidden > 0 ? Math.Min(Math.Max(value, 0), 1) : 1;
                content.position += new Vector3(0, viewMin - v * hidden - contentMin, 0);
            }
        }

        /// <summary>World bottoms of content and view, and how much taller the content is.</summary>
        void Bounds(out float contentMin, out float hidden, out float viewMin)
        {
            var c = new Vector3[4];
            content.GetWorldCorners(c);
            contentMin = c[0].y;
            hidden = c[1].y - c[0].y;
            (viewport != null ? viewport : (RectTransform)transform).GetWorldCorners(c);
            viewMin = c[0].y;
            hidden -= c[1].y - c[0].y;
        }
    }
}
