// Stand-in for UnityEngine.RectTransform (Unity engine): anchors, size and pivot kept as set; a plain rect model
// where anchoredPosition is the local x/y.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        internal override void CopyValues(Transform t)
        {
            base.CopyValues(t);
            if (t is RectTransform r)
            {
                r.m_SizeDelta = m_SizeDelta;
                r.m_AnchorMin = m_AnchorMin;
                r.m_AnchorMax = m_AnchorMax;
                r.m_Pivot = m_Pivot;
            }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        Vector2 ParentSize
        {
            get
            {
                RectTransform p = parent as RectTransform;
                return p != null ? p.rect.size : new Vector2(Screen.width, Screen.height);
            }
        }
        Vector2 Size
        {
            get
            {
                Vector2 ps = ParentSize;
                return new Vector2(m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * ps.x, m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * ps.y);
            }
        }
        public Rect rect
        {
            get
            {
                Vector2 s = Size;
                return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
            }
        }
        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - m_SizeDelta.x * m_Pivot.x, anchoredPosition.y - m_SizeDelta.y * m_Pivot.y); }
            set
            {
                Vector2 max = offsetMax;
                m_SizeDelta = new Vector2(max.x - value.x, max.y - value.y);
                anchoredPosition = new Vector2(value.x + m_SizeDelta.x * m_Pivot.x, value.y + m_SizeDelta.y * m_Pivot.y);
            }
        }
        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + m_SizeDelta.x * (1f - m_Pivot.x), anchoredPosition.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
            set
            {
                Vector2 min = offsetMin;
                m_SizeDelta = new Vector2(value.x - min.x, value.y - min.y);
                anchoredPosition = new Vector2(min.x + m_SizeDelta.x * m_Pivot.x, min.y + m_SizeDelta.y * m_Pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize;
            if (axis == Axis.Horizontal)
                m_SizeDelta.x = size - (m_AnchorMax.x - m_AnchorMin.x) * ps.x;
            else
                m_SizeDelta.y = size - (m_AnchorMax.y - m_AnchorMin.y) * ps.y;
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0f);
            corners[1] = new Vector3(r.xMin, r.yMax, 0f);
            corners[2] = new Vector3(r.xMax, r.yMax, 0f);
            corners[3] = new Vector3(r.xMax, r.yMin, 0f);
        }
    }
}
