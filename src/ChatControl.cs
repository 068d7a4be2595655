/*
 * Keeps a vertical ScrollRect showing a sliding window of pooled cells for data indices
 * itemTypeStart to itemTypeEnd, with child i of the content showing data index itemTypeStart + i.
 * Resume sets the item count and calls RefillCells, which returns every child to the pool and then
 * prepends cells from the newest index backwards until the viewport height is filled. Add appends
 * one item at the bottom, evicting the top child once maxCount is reached, and OnEndDrag prepends
 * older items when the content is pulled down past its top. Every cell is filled through
 * ItemShowHandler, so the owner must set it before the first Resume or Add.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ChatControl : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// Upper bound for totalCount; once an Add reaches it, NewItemAtEnd clamps the count instead of
    /// letting it grow.
    /// </summary>
    public int maxCount=30;
    /// <summary>
    /// Number of older items OnEndDrag tries to prepend per release; each try adds nothing once
    /// itemTypeStart is 0.
    /// </summary>
    private int showNum=5;
    /// <summary>
    /// Called with a cell and its data index whenever a cell is created or refreshed; the index is
    /// what the owner uses to pick the record to show.
    /// </summary>
    public ChatControlUpdater ItemShowHandler;
    public ScrollRect scrollRect;
    
    private RectTransform cacheContentRectTransform;

    private RectTransform m_ViewRect;
    /// <summary>
    /// Lazily cached RectTransform of this object; RefillCells uses its height as the amount of
    /// content to fill.
    /// </summary>
    protected RectTransform viewRect
    {
        get
        {
            if (m_ViewRect == null)
                m_ViewRect = transform as RectTransform;
            return m_ViewRect;
        }
    }
    public RectTransform loadingContent;
    public LoopViewPool pool;
    public int totalCount;
    public bool imtoend;
    /// <summary>
    /// Data index shown by the first content child; it decreases as NewItemAtStart prepends cells.
    /// </summary>
    protected int itemTypeStart;
    protected int itemTypeEnd;

    private void Awake()
    {
        // Content is cached once here, so RefillCells, Add and the New methods depend on Awake
        // having run.
        cacheContentRectTransform = scrollRect.content;
    }

    public void Refresh(int index)
    {
        // Indices past the count are ignored, and indices before the window are clamped to its
        // start so refreshing begins at the first child.
        if (index >= totalCount)
        {
            return;
        }
        if (index < itemTypeStart)
        {
            index = itemTypeStart;
        }
        //显示范围内刷新
        if (index >= itemTypeStart && index <= itemTypeEnd)
        {
            // Child position equals index minus itemTypeStart, so the handler receives the child
            // position plus itemTypeStart, the data index, also once the window has slid.
            for (int i = index - itemTypeStart; i < scrollRect.content.childCount; i++)
            {
                var cell = GetCell(i);
                if (cell != null)
                {
                    ItemShowHandler(cell, itemTypeStart + i);
                }
            }
        }
    }

    /// <summary>
    /// The cell component is searched for beneath the child as well, so it need not sit on the
    /// child's root object.
    /// </summary>
    private LoopViewPoolCell GetCell(int i)
    {
        return scrollRect.content.GetChild(i).GetComponentInChildren<LoopViewPoolCell>();
    }


    public void Resume(int count)
    {
        totalCount = count;
        RefillCells();
    }

    public void Add()
    {
        //先判断是否拉动到底部,如果是底部的话，刷新时就显示在最后一条
        bool atEnd = scrollRect.verticalNormalizedPosition - 0.01f <= 0f;
        // atEnd is read before the new item changes the layout; a normalized position of 0 is the
        // bottom, and anything within 0.01 of it counts as the bottom.
        totalCount ++;
        NewItemAtEnd();
        // The layout is rebuilt immediately so that setting the position to 0 next accounts for
        // the new cell's height.
        LayoutRebuilder.ForceRebuildLayoutImmediate( cacheContentRectTransform );
        if(imtoend || atEnd) 
        {
            scrollRect.verticalNormalizedPosition = 0;
        }
    }
    public float verticalNormalizedPosition
    {
        set {scrollRect.verticalNormalizedPosition = value;}
        get {return scrollRect.verticalNormalizedPosition;}
    }
    /// <summary>
    /// Prepends the cell for itemTypeStart - 1 and returns its height; it returns 0 without adding
    /// anything when there are no items or the window already starts at index 0, which ends the
    /// fill loop in RefillCells.
    /// </summary>
    private float NewItemAtStart()
    {
        if (totalCount <= 0 || itemTypeStart == 0)
        {
            return 0;
        }

        itemTypeStart--;

        var item = pool.FetchItem<LoopViewPoolCell>();
        item.cacheTransform.SetParent(cacheContentRectTransform, false);
        item.cacheTransform.SetAsFirstSibling();
        item.cacheObejct.SetActive(true);
        if (ItemShowHandler != null)
        {
            ItemShowHandler(item, itemTypeStart);
        }
        return item.cacheRectTransform.sizeDelta.y;
    }
    /// <summary>
    /// Appends a cell for the last index. Example with maxCount 30: Add raises totalCount from 29
    /// to 30, and because itemTypeStart is 0 the first child goes back to the pool, itemTypeStart
    /// stays clamped at 0, and the new cell shows index 29.
    /// </summary>
    private float NewItemAtEnd()
    {
        if(totalCount >= maxCount)
        {
            if(itemTypeStart == 0) pool.PutItem<LoopViewPoolCell>(cacheContentRectTransform.GetChild(0).gameObject);
            itemTypeStart--;
            itemTypeStart = Math.Max(0,itemTypeStart);
        }
        totalCount = System.Math.Min( totalCount, maxCount );
        itemTypeEnd = totalCount-1;

        var item = pool.FetchItem<LoopViewPoolCell>();
        item.cacheTransform.SetParent(cacheContentRectTransform, false);
        item.cacheTransform.SetAsLastSibling();
        item.cacheObejct.SetActive(true);
        if (ItemShowHandler != null)
        {
            ItemShowHandler(item, itemTypeEnd);
        }

        return item.cacheRectTransform.sizeDelta.y;
    }

    /// <summary>
    /// Does nothing outside play mode or without a pool.
    /// </summary>
    public void RefillCells()
    {
        if (!Application.isPlaying || pool == null)
        {
            return;
        }

        // Starting both bounds at totalCount makes the first NewItemAtStart show the newest item,
        // totalCount - 1.
        itemTypeStart = totalCount;
        itemTypeEnd = itemTypeStart;
        for (int i = cacheContentRectTransform.childCount - 1; i >= 0; i--)
        {
            pool.PutItem<LoopViewPoolCell>(cacheContentRectTransform.GetChild(i).gameObject);
        }

        float sizeToFill = 0,sizeFilled=0;
        sizeToFill = viewRect.rect.size.y;

        // Example: with a 300-high viewport, 100-high cells and totalCount 10, indices 9, 8 and 7
        // are added and itemTypeStart ends at 7; the loop also stops early when a cell reports
        // zero height.
        while (sizeToFill > sizeFilled)
        {
            float itemSize = NewItemAtStart();
            if (itemSize <= 0) break;
            sizeFilled += itemSize;
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate( cacheContentRectTransform );
        // Scrolling to 0 puts the newest item, which sits at the bottom, in view.
        scrollRect.verticalNormalizedPosition = 0;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

    }

    /// <summary>
    /// A negative anchored y means the content was dragged down beyond its top, so older items are
    /// loaded above it.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
       if(this.cacheContentRectTransform.anchoredPosition.y < 0)
       {
            for(int i=0;i < showNum; i++)
                NewItemAtStart();
       }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
