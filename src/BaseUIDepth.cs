/*
 * Keeps an ordered list of open windows, with the last entry treated as the top. AddStack pushes a
 * window and DeleteStack removes one. Each then walks down from the top, showing windows until it
 * reaches one for which UIMgr.IsNeedExitUI is true, and hides every window below it.
 * SetSortingOrder puts a pushed window's canvas above the base order by its list position.
 * GetSortingOrder resets a canvas to its base order and always returns 0, and DeleteStack and
 * FreshUISortOrder depend on both of these effects.
 */
using Engine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseUIDepth
{
    /// <summary>
    /// Index 0 is the bottom window. AddStack's Contains check keeps each window in the list at
    /// most once.
    /// </summary>
    public List<ItfBase> mStackList = new List<ItfBase>();
    /// <summary>
    /// The window last pushed, or the new top after that window is deleted. It becomes null when
    /// some other window is removed.
    /// </summary>
    ItfBase mlastStack = null;
    /// <summary>
    /// Write-only. Setting true hides every listed window and marks it ismaxDepth; setting false
    /// shows every one and clears the mark. Null entries are skipped.
    /// </summary>
    public bool mMaxDepth
    {
        set
        {
            foreach (ItfBase ui in mStackList)
            {
                if (ui != null)
                {
                    ui.ismaxDepth = value;
                    UIUtil.SetActive(ui.uiPrefab, !value);
                }
            }
        }
    }
    public void AddStack(ItfBase stack)
    {
        if (mStackList.Contains(stack))
            return;
        // Pushing the tracked top again does nothing. This also covers a tracked window that is no
        // longer in the list.
        if (mlastStack == stack)
            return;
        if (mStackList.Count > 0)
            //隐藏
            UIUtil.SetActive(mStackList[mStackList.Count - 1].uiPrefab, false);
        mlastStack = stack;
        mStackList.Add(stack);
        stack.ismaxDepth = true;
        GameObject uiPrefab = stack.uiPrefab;
       
        UIUtil.SetActive(uiPrefab, true);
        // Passes the new count, which is one past the window's own list index.
        UIUtil.SetSiblingIndex(uiPrefab, maxChildCount);
        SetSortingOrder(uiPrefab);
        bool bstack = true;
        // Trace for [A, B, C] where only B needs exit: C is shown, B is shown and ends the run,
        // and A is hidden. Null entries are skipped without ending the run.
        for (int i = mStackList.Count-1; i >= 0; i--)
        {
            ItfBase ui = mStackList[i];
            if (bstack)
            {
                if (ui != null)
                {
                    ui.ismaxDepth = true;
                    UIUtil.SetActive(ui.uiPrefab, true);
                    if (UIMgr.Inst().IsNeedExitUI(ui.uiName))
                    {
                        bstack = false;
                    }
                }
            }
            else
            {
                if (ui != null)
                {
                    ui.ismaxDepth = false;
                    UIUtil.SetActive(ui.uiPrefab, false);
                }
            }
        }
        
    }
    public void DeleteStack(ItfBase stack)
    {
        if (! mStackList.Contains(stack))
        {
            if (mStackList.Count <= 0)
            {
                mlastStack = null;
            }
            else
            {
                // GetSortingOrder returns 0 on every path, so min <= t holds at i = 0 and the
                // window is inserted at the bottom. The Remove below takes it out again; the only
                // lasting effect is the canvas orders those calls reset.
                int min = GetSortingOrder(stack.uiPrefab);
                int index = -1;
                for (int i = 0; i < mStackList.Count; i++)
                {
                    int t = GetSortingOrder(mStackList[i].uiPrefab);
                    if (min <= t)
                    {
                        index = i;
                        break;
                    }
                }
                if (index == -1)
                {
                    mlastStack = stack;
                    mStackList.Add(stack);
                }
                else
                {
                    mStackList.Insert(index,stack);
                }
            }
        }
        // Fails only when the window was unlisted and the list was empty. In that case mlastStack
        // has just been cleared and nothing else changes.
        if (!mStackList.Remove(stack))
            return;
        
        ItfBase last = null;
        // If the removed window was the tracked top, the new last entry is shown and tracked.
        // Otherwise the tracking is cleared.
        if (mlastStack == stack)
        {
            if (mStackList.Count > 0)
            {
                UIUtil.SetActive(mStackList[mStackList.Count - 1].uiPrefab, true);
                last = mStackList[mStackList.Count - 1];
            }
           else
            {
                last = null;
            }
        }
        mlastStack = last;
        // Removes a second copy if the list held one. Otherwise List.Remove returns false and
        // nothing changes.
        mStackList.Remove(stack);
        bool bstack = true;
        for (int i = mStackList.Count - 1; i >= 0; i--)
        {
            ItfBase ui = mStackList[i];
            if (bstack)
            {
                if (ui != null)
                {
                    ui.ismaxDepth = true;
                    UIUtil.SetActive(ui.uiPrefab, true);
                    if (UIMgr.Inst().IsNeedExitUI(ui.uiName))
                    { 
                        bstack = false;
                    }
                }
            }
            else
            {
                if (ui != null)
                {
                    ui.ismaxDepth = false;
                    UIUtil.SetActive(ui.uiPrefab, false);
                }
            }
        }

        // Rewrites sibling indices 0 to Count-1 in list order, so later entries sit after earlier
        // ones under their parent.
        for (int i = 0; i < mStackList.Count; ++i)
        {
            UIUtil.SetSiblingIndex(mStackList[i].uiPrefab, i);
        }
    }
    
    public int GetSortingOrder(GameObject go )
    {
        if (go == null)
        {
            EngineDebug.LogWarning(" UIDepth null");
            return 0;
        }
        // Resets the canvas to the window's m_BasicSortOrder, dropping any stack offset that
        // SetSortingOrder added. Both getters add the component if it is missing.
        Canvas canvas = go.GetOrAddComponent<Canvas>();
        canvas.sortingOrder = go.GetOrAddComponent<BaseUIScript>().m_BasicSortOrder;
        go.GetOrAddComponent<GraphicRaycaster>();
        go.GetOrAddComponent<CanvasScaler>();
        if (UIUtil.IsActive(go))
        {
            GraphicRaycaster gr = go.GetOrAddComponent<GraphicRaycaster>();
            if (!gr.enabled)
            {
                gr.enabled = true;
            }
            // For a BlockMask window, only the first extra raycaster is disabled, because the loop
            // returns as soon as it finds one.
            if (go.tag.Equals("BlockMask"))
            {
                GraphicRaycaster[] grs = go.GetComponents<GraphicRaycaster>();
                for (int i = 0; i < grs.Length; ++i )
                {
                    if (grs[i] != gr)
                    {
                        grs[i].enabled = false;
                        return 0;
                    }
                }
            }
        }
        return 0;
    }
    public void SetSortingOrder(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // The Canvas, GraphicRaycaster and CanvasScaler are created here if missing. BaseUIScript
        // is not, so go must already have one or the last line throws.
        GraphicRaycaster gr = go.GetOrAddComponent<GraphicRaycaster>();
        Canvas canvas = go.GetOrAddComponent<Canvas>();
        CanvasScaler cs = go.GetOrAddComponent<CanvasScaler>();
        // Matches width and height equally against a 640×960 reference resolution.
        cs.matchWidthOrHeight = 0.5f;
        cs.referenceResolution = new Vector2(640, 960);
        int index = mStackList.Count - 1;
        if (index < 0)
        {
            index = 0;
        }
        if (go.activeInHierarchy)
        {
            if (gr != null)
            {
                if (!gr.enabled)
                {
                    gr.enabled = true;
                }
            }
        }
        
        // Called after the push, so index is the window's own list position. A third window with
        // base 100 gets 2 + 1 + 100 = 103; with an empty list, index is floored at 0.
        canvas.sortingOrder = index + 1 + go.GetComponent<BaseUIScript>().m_BasicSortOrder;
    }
    public int maxChildCount 
    {
        get
        {
            return mStackList.Count;
        }
    }

    /// <summary>
    /// Resets the canvas to its base order, then reruns the stack pass to rebuild visibility and
    /// sibling order. A listed window is added again, on top, so it stays shown and tracked.
    /// </summary>
    public void FreshUISortOrder(ItfBase itf)
    {
        int min = GetSortingOrder(itf.uiPrefab);
        // Read before DeleteStack, which takes the window out of the list.
        bool listed = mStackList.Contains(itf);
        DeleteStack(itf);
        // DeleteStack either moves the tracked top to another window or clears it, so AddStack's
        // guard lets the window back in. It always lands on top, even if it was lower before.
        if (listed)
            AddStack(itf);
    }
}
