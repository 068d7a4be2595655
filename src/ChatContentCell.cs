/*
 * Pooled chat row whose only behaviour is LayoutRebuild, which recomputes its layout at once so
 * that its size follows newly set content.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatContentCell : LoopViewPoolCell {

    public override void Init()
    {
 
    }

    public override void Reset()
    {
        base.Reset();   
    }

    public void LayoutRebuild()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.cacheRectTransform);
    }
}
