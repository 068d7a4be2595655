namespace UnityEngine.UI
{
    /// <summary>
    /// A list whose content holds pooled cells for the data indices itemTypeStart..itemTypeEnd - 1,
    /// drawn by ItemShowHandler; contentConstraintCount cells make one row. The view is taken to hold
    /// the whole content, so every row of totalCount is shown (no culling).
    /// </summary>
    public abstract class LoopScrollView : MonoBehaviour
    {
        public LoopViewPool prefabPool;
        public RectTransform content;
        public bool horizontal;
        public float contentSpacing;
        public int contentConstraintCount = 1;
        public int totalCount;
        public LoopItemShowHandler ItemShowHandler;

        protected int itemTypeStart;
        protected int itemTypeEnd;
        protected float threshold;
        protected int directionSign;
        protected Bounds m_ViewBounds;
        protected Bounds m_ContentBounds;
        protected Vector3[] worldCorners = new Vector3[4];

        /// <summary>
        /// A row's extent along the scroll axis, spacing included.
        /// </summary>
        protected abstract float GetSize(RectTransform item);
        /// <summary>
        /// How far the content is scrolled, read from its anchored position.
        /// </summary>
        protected abstract float GetDimension(Vector2 vector);
        /// <summary>
        /// The anchored position offset that moves the content by value.
        /// </summary>
        protected abstract Vector2 GetVector(float value);
        /// <summary>
        /// Adds or drops a row at either end for the bounds; true when something changed.
        /// </summary>
        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected virtual void Awake()
        {
        }

        public virtual void Add(int idx)
        {
            Resume(totalCount + 1, itemTypeStart);
        }

        public virtual void Remove(int idx)
        {
            Resume(totalCount - 1, itemTypeStart);
        }

        public virtual void Change(int idx)
        {
            if (idx >= itemTypeStart && idx < itemTypeEnd && ItemShowHandler != null)
                ItemShowHandler(GetContentChild(idx - itemTypeStart), idx);
        }

        public virtual void Resume(int count, int startidx = 0)
        {
            totalCount = count;
            RefillCells(startidx);
        }

        /// <summary>
        /// Redraws the shown cells from idx on.
        /// </summary>
        public virtual void Refresh(int idx)
        {
            for (int i = Mathf.Max(idx, itemTypeStart); i < itemTypeEnd; i++)
                Change(i);
        }

        public void Refresh()
        {
            Refresh(itemTypeStart);
        }

        /// <summary>
        /// Every row is shown already, so there is nothing to scroll to.
        /// </summary>
        public virtual void Movement(int idx)
        {
        }

        /// <summary>
        /// The content has no drag inertia here, so there is nothing to stop.
        /// </summary>
        public void StopMovement()
        {
        }

        /// <summary>
        /// The shown cell for data index idx, or null.
        /// </summary>
        public RectTransform GetRect(int idx)
        {
            return idx >= itemTypeStart && idx < itemTypeEnd ? GetContentChild(idx - itemTypeStart).cacheRectTransform : null;
        }

        /// <summary>
        /// The data index of the cell holding rect, or -1.
        /// </summary>
        public int GetIndex(RectTransform rect)
        {
            for (Transform t = rect; t != null; t = t.parent)
                if (t.parent == content)
                    return itemTypeStart + t.GetSiblingIndex();
            return -1;
        }

        /// <summary>
        /// Returns every cell to the pool and shows the rows from startidx to the end.
        /// </summary>
        protected void RefillCells(int startidx)
        {
            if (prefabPool == null || content == null)
                return;
            for (int i = content.childCount - 1; i >= 0; i--)
                prefabPool.PutItem<LoopViewPoolCell>(content.GetChild(i).gameObject);
            itemTypeStart = Mathf.Clamp(startidx - startidx % contentConstraintCount, 0, Mathf.Max(totalCount, 0));
            itemTypeEnd = itemTypeStart;
            content.anchoredPosition = Vector2.zero;
            while (itemTypeEnd < totalCount)
                NewItemAtEnd();
            UpdateBounds();
        }

        protected LoopViewPoolCell GetContentChild(int i)
        {
            return content.GetChild(i).GetComponent<LoopViewPoolCell>();
        }

        protected LoopViewPoolCell InstantiateNextItem(int itemIdx)
        {
            LoopViewPoolCell cell = prefabPool.FetchItem<LoopViewPoolCell>();
            cell.cacheTransform.SetParent(content, false);
            cell.cacheObejct.SetActive(true);
            if (ItemShowHandler != null)
                ItemShowHandler(cell, itemIdx);
            return cell;
        }

        /// <summary>
        /// Adds the row before the first one and moves the content so the shown rows stay in place;
        /// returns its size, 0 when there is none.
        /// </summary>
        protected float NewItemAtStart()
        {
            float size = 0;
            for (int i = 0; i < contentConstraintCount && itemTypeStart > 0; i++)
            {
                LoopViewPoolCell cell = InstantiateNextItem(--itemTypeStart);
                cell.cacheTransform.SetAsFirstSibling();
                size = Mathf.Max(GetSize(cell.cacheRectTransform), size);
            }
            content.anchoredPosition += GetVector(size);
            return size;
        }

        /// <summary>
        /// Fills the last row (or adds a new one); returns its size, 0 when no data is left.
        /// </summary>
        protected float NewItemAtEnd()
        {
            float size = 0;
            int count = contentConstraintCount - content.childCount % contentConstraintCount;
            for (int i = 0; i < count && itemTypeEnd < totalCount; i++)
                size = Mathf.Max(GetSize(InstantiateNextItem(itemTypeEnd++).cacheRectTransform), size);
            return size;
        }

        protected float DeleteItemAtStart()
        {
            float size = 0;
            for (int i = 0; i < contentConstraintCount && content.childCount > 0; i++)
            {
                LoopViewPoolCell cell = GetContentChild(0);
                size = Mathf.Max(GetSize(cell.cacheRectTransform), size);
                prefabPool.PutItem<LoopViewPoolCell>(cell.cacheObejct);
                itemTypeStart++;
            }
            content.anchoredPosition -= GetVector(size);
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            float size = 0;
            int count = content.childCount == 0 ? 0 : (content.childCount - 1) % contentConstraintCount + 1;
            for (int i = 0; i < count; i++)
            {
                LoopViewPoolCell cell = GetContentChild(content.childCount - 1);
                size = Mathf.Max(GetSize(cell.cacheRectTransform), size);
                prefabPool.PutItem<LoopViewPoolCell>(cell.cacheObejct);
                itemTypeEnd--;
            }
            return size;
        }

        protected virtual void LateUpdate()
        {
            if (content == null || prefabPool == null)
                return;
            UpdateBounds();
            if (UpdateItems(m_ViewBounds, m_ContentBounds))
                UpdateBounds();
        }

        /// <summary>
        /// The content spans its rows from the scrolled start; the view spans it with a margin of 2.
        /// </summary>
        void UpdateBounds()
        {
            RectTransform view = transform as RectTransform;
            if (view != null)
                view.GetWorldCorners(worldCorners);
            float size = 0;
            for (int i = 0; i < content.childCount; i++)
                size += GetSize(GetContentChild(i).cacheRectTransform);
            size /= contentConstraintCount;
            Vector3 axis = GetVector(1);
            Vector3 along = new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), 0);
            m_ContentBounds = new Bounds(axis * (GetDimension(content.anchoredPosition) - size * 0.5f), along * size);
            m_ViewBounds = new Bounds(m_ContentBounds.center, along * (size + 4));
        }
    }
}
