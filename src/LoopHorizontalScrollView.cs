using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The horizontal twin of LoopVerticalScrollView: cells run left to right and a column is one row.
/// </summary>
public class LoopHorizontalScrollView : LoopScrollView
{
    protected override float GetSize(RectTransform item)
    {
        return item.rect.width + contentSpacing;
    }

    protected override float GetDimension(Vector2 vector)
    {
        return -vector.x;
    }

    protected override Vector2 GetVector(float value)
    {
        return new Vector2(-value, 0);
    }

    protected override void Awake()
    {
        base.Awake();
        directionSign = 1;
    }

    /// <summary>
    /// The rule of LoopVerticalScrollView on the x axis: the right edge is the end, the left the start.
    /// </summary>
    protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
    {
        bool changed = false;
        if (viewBounds.max.x > contentBounds.max.x - 1)
            changed = Grow(NewItemAtEnd());
        else if (viewBounds.max.x < contentBounds.max.x - threshold)
            changed = DeleteItemAtEnd() > 0;
        if (viewBounds.min.x < contentBounds.min.x + 1)
            changed |= Grow(NewItemAtStart());
        else if (viewBounds.min.x > contentBounds.min.x + threshold)
            changed |= DeleteItemAtStart() > 0;
        return changed;
    }

    bool Grow(float size)
    {
        if (threshold < size)
            threshold = size * 1.1f;
        return size > 0;
    }
}
