// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the scene's event system; finds the UI under a screen point.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;

        /// <summary>The scene's event system; one is made when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                    s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return s_Current;
            }
            set { s_Current = value; }
        }

        protected override void OnEnable()
        {
            if (s_Current == null)
                s_Current = this;
        }

        /// <summary>
        /// Every enabled raycast-target graphic that holds the point, on a canvas with an enabled
        /// GraphicRaycaster and inside any RectMask2D above it, topmost first: higher canvas
        /// sortingOrder, then later in the hierarchy.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<Graphic>();
            foreach (Graphic g in Graphic.s_Enabled)
            {
                if (g == null || !g.isActiveAndEnabled)
                    continue;
                Canvas canvas = g.canvas;
                GraphicRaycaster gr = canvas == null ? null : canvas.GetComponent<GraphicRaycaster>();
                if (g.raycastTarget && gr != null && gr.isActiveAndEnabled && Hit(g.transform, eventData.position))
                    hits.Add(g);
            }
            hits.Sort((a, b) =>
            {
                int c = b.canvas.sortingOrder.CompareTo(a.canvas.sortingOrder);
                return c != 0 ? c : Compare(Order(b.transform), Order(a.transform));
            });
            foreach (Graphic g in hits)
                raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }

        static bool Hit(Transform t, Vector2 p)
        {
            if (!Contains(t as RectTransform, p))
                return false;
            for (t = t.parent; t != null; t = t.parent)
            {
                RectMask2D mask = t.GetComponent<RectMask2D>();
                if (mask != null && mask.isActiveAndEnabled && !Contains(t as RectTransform, p))
                    return false;
            }
            return true;
        }

        static bool Contains(RectTransform rt, Vector2 p)
        {
            if (rt == null)
                return false;
            var c = new Vector3[4];
            rt.GetWorldCorners(c);
            return p.x >= c[0].x && p.x <= c[2].x && p.y >= c[0].y && p.y <= c[2].y;
        }

        /// <summary>Sibling indexes from the root down, the drawing order.</summary>
        static List<int> Order(Transform t)
        {
            var order = new List<int>();
            for (; t.parent != null; t = t.parent)
            {
                int i = 0;
                while (t.parent.GetChild(i) != t) i++;
                order.Insert(0, i);
            }
            return order;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i])
                    return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
