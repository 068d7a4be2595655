// Stand-in for UnityEngine.UI.LayoutElement, LayoutUtility and LayoutRebuilder (Unity UI): the preferred sizes that lists read.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        /// <summary>-1 leaves the size to the other parts of the object.</summary>
        public virtual float preferredHeight { get; set; } = -1f;
    }

    public static class LayoutUtility
    {
        /// <summary>An enabled LayoutElement's preferredHeight when set, else the tallest of the Text and Image; 0 with none.</summary>
        public static float GetPreferredHeight(RectTransform rect)
        {
            LayoutElement e = rect.GetComponent<LayoutElement>();
            if (e != null && e.enabled && e.preferredHeight >= 0)
                return e.preferredHeight;
            Text t = rect.GetComponent<Text>();
            Image i = rect.GetComponent<Image>();
            return Math.Max(t != null && t.enabled ? t.preferredHeight : 0, i != null && i.enabled ? i.preferredHeight : 0);
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>No layout group or size fitter is stood in, so there is nothing to lay out.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
