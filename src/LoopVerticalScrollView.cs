/*
 * Scrolls a vertical list that keeps pooled child cells only for the rows in the window from
 * itemTypeStart up to itemTypeEnd, with child i showing data index itemTypeStart + i. The base
 * class's size, dimension and vector hooks are answered here using the y axis. UpdateItems grows
 * or trims the window at each end by comparing view and content bounds. Add, Remove, Change and
 * Refresh rebind or recycle children when the data changes. Movement jumps the window to a given
 * index, and OffsetPos shifts the content one frame later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(RectMask2D))]
public class LoopVerticalScrollView : LoopScrollView
{
    protected override float GetSize(RectTransform item)
    {
        // A row's extent is its preferred height plus the spacing, e.g. height 80 and spacing 10
        // give 90.
        return LayoutUtility.GetPreferredHeight(item) + contentSpacing;
    }

    protected override float GetDimension(Vector2 vector)
    {
        return vector.y;
    }

    Vector2 up = Vector2.up;
    protected override Vector2 GetVector(float value)
    {
        return up * value;
    }

    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake so that the base initialization cannot overwrite it.
        directionSign = -1;
    }

    protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
    {
        bool changed = false;
        // A 1-unit tolerance applies: once the view's bottom comes within 1 of the content's
        // bottom, a row is appended. Otherwise, content extending more than threshold below the
        // view loses its last row. Each end changes by at most one row per call.
        if (viewBounds.min.y < contentBounds.min.y + 1)
        {
            float size = NewItemAtEnd();
            if (size > 0)
            {
                // Raising threshold to 110% of a row taller than it stops the trim test from at
                // once removing the row just added, e.g. a 120 row with threshold 100 sets
                // threshold to 132.
                if (threshold < size)
                {
                    //恐慌性滚动出现刷新问题
                    threshold = size * 1.1f;
                }
                changed = true;
            }
        }
        else if (viewBounds.min.y > contentBounds.min.y + threshold)
        {
            float size = DeleteItemAtEnd();
            if (size > 0)
                changed = true;
        }

        // Same append-or-trim test, mirrored for the top edge.
        if (viewBounds.max.y > contentBounds.max.y - 1)
        {
            float size = NewItemAtStart();
            if (size > 0)
            {
                if (threshold < size)
                {
                    //恐慌性滚动出现刷新问题
                    threshold = size * 1.1f;
                }
                changed = true;
            }
        }
        else if (viewBounds.max.y < contentBounds.max.y - threshold)
        {
            float size = DeleteItemAtStart();
            if (size > 0)
                changed = true;
        }
        return changed;
    }

    public override void Add(int idx)
    {
        if (!Application.isPlaying)
            return;
        // The count grows even when idx lies past the window, since only shown rows need a child.
        totalCount++;

        // An insert above the window is handled as an insert at the window's first slot.
        if (idx < itemTypeStart)
            idx = itemTypeStart;

        if (idx >= itemTypeStart && idx < itemTypeEnd)
        {
            int instantiateidx = idx - itemTypeStart;
            // Taken before the increment; 0 means the old window ended on a full line, e.g. 3 per
            // line and itemTypeEnd 9.
            int offset = itemTypeEnd % contentConstraintCount;
            itemTypeEnd++;
            var resObj = InstantiateNextItem(idx);
            resObj.cacheRectTransform.SetSiblingIndex(instantiateidx);

            // If content already reaches past the view's bottom and the new child starts a fresh
            // line, that extra last child goes back to the pool and the window end shrinks back.
            if (m_ViewBounds.min.y > m_ContentBounds.min.y + 1 && offset == 0)
            {
                var obj = GetContentChild(content.childCount - 1);
                prefabPool.PutItem<LoopViewPoolCell>(obj.cacheObejct);
                itemTypeEnd--;
            }
        }
    }

    public override void Remove(int idx)
    {
        // Out-of-range indexes leave the count untouched.
        if (idx >= totalCount)
            return;

        if (!Application.isPlaying)
            return;

        totalCount--;

        if (idx < itemTypeStart)
            idx = itemTypeStart;

        if (idx >= itemTypeStart && idx < itemTypeEnd)
        {
            int instantiateidx = idx - itemTypeStart;
            var obj = GetContentChild(instantiateidx);
            // The matching sibling returns to the pool; if content then no longer covers the
            // view's bottom, a row is appended to fill the gap.
            prefabPool.PutItem<LoopViewPoolCell>(obj.cacheObejct);
            itemTypeEnd--;

            if (m_ViewBounds.min.y < m_ContentBounds.min.y + 1)
            {
                NewItemAtEnd();
            }
        }
    }

    public override void Change(int idx)
    {
        if (idx >= totalCount)
            return;

        if (!Application.isPlaying)
            return;

        // Only a row inside the window is rebound; other indexes are ignored.
        if (idx >= itemTypeStart && idx < itemTypeEnd)
        {
            int instantiateidx = idx - itemTypeStart;

            if (ItemShowHandler != null)
            {
                var obj = GetContentChild(instantiateidx);
                ItemShowHandler(obj, idx);
            }
        }
    }

    public override void Resume(int count, int startidx = 0)
    {
        totalCount = count;
        // Resets the count and rebuilds the cells from startidx through the base RefillCells.
        RefillCells(startidx);
    }

    public override void Refresh(int idx)
    {
        if (idx >= totalCount)
            return;

        if (idx < itemTypeStart)
            idx = itemTypeStart;

        if (idx >= itemTypeStart && idx < itemTypeEnd)
        {
            int instantiateidx = idx - itemTypeStart;
            // Rebinds every child from the matching sibling to the last, numbering them
            // consecutively. For example, window 5 to 14 with idx 8 rebinds siblings 3 to 9 as
            // indexes 8 to 14.
            for (int i = instantiateidx; i < content.childCount; i++)
            {
                if (ItemShowHandler != null)
                {
                    var obj = GetContentChild(i);
                    ItemShowHandler(obj, idx);
                }

                idx += 1;
            }
        }
    }

    public override void Movement(int idx)
    {
        if (!Application.isPlaying)
            return;
        StopMovement();
        // The current child count is reused as the window size.
        int instantiateCount = content.childCount;
        itemTypeEnd = Mathf.Max(idx + 1, instantiateCount);
        // This makes idx the last shown row, e.g. 10 children and idx 25 shows 16 to 25; an idx
        // within the first rows shows the first rows, e.g. idx 2 shows 0 to 9.
        itemTypeStart = itemTypeEnd - instantiateCount;

        Canvas.ForceUpdateCanvases();
        //刷新当前可见的元素
        for (int i = 0; i < instantiateCount; i++)
        {
            if (ItemShowHandler != null)
            {
                var obj = GetContentChild(i);
                ItemShowHandler(obj, itemTypeStart + i);
            }
        }

        // The position correction runs in a coroutine that resumes on the next frame.
        StartCoroutine(OffsetPos());
    }

    IEnumerator OffsetPos()
    {
        yield return null;
        int instantiateCount = content.childCount;
        //调整content位置
        Vector3 cornerPos = worldCorners[0];//获取可视范围得左下角 world position
        var last = content.GetChild(instantiateCount - 1);
        var layout = last.GetComponent<LayoutElement>();
        Vector3 half = Vector3.up * layout.preferredHeight * 0.5f;
        // The last child's position in content-local space, lowered by half its preferred height.
        Vector3 lastPos = content.transform.InverseTransformPoint(last.position) - half;
        Vector3 cornerPos2 = content.transform.InverseTransformPoint(cornerPos);
        //计算左下角和最后一个元素的差距
        Vector3 dis = lastPos - cornerPos2;
        // Content moves only when that point, lowered by another half height, lies below the
        // viewport's lower-left corner. x is cleared unless horizontal is set, and z is always
        // cleared.
        if (lastPos.y - half.y < cornerPos2.y)
        {
            if (!horizontal)
                dis.x = 0;
            dis.z = 0;
            content.localPosition = content.transform.localPosition - dis;
        }
    }
}
