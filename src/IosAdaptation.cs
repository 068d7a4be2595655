/*
 * On Awake, widens this UI element on the iPhone types that ScreenAdaptation reports as X, XS Max
 * or XR. An attached AspectRatioFitter is switched to envelope its parent at a fixed ratio.
 * Otherwise a rect anchored to the right edge is grown by 44 units on each side.
 */
using UnityEngine;
using UnityEngine.UI;

public class IosAdaptation : MonoBehaviour
{
    private const float iPhoneX_Height = 44f;

    private void Awake()
    {
        if (ScreenAdaptation.iphoneType == IphoneType.iphone_x||
            ScreenAdaptation.iphoneType==IphoneType.iphone_xs_max)
        {
            SetAspect();
        }
        else if (ScreenAdaptation.iphoneType == IphoneType.iphone_xr)
        {
            SetAspect();
        }
    }
    public void SetAspect()
    {
        AspectRatioFitter aspect = GetComponent<AspectRatioFitter>();
        if (aspect)
        {
            aspect.enabled = true;
            aspect.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;
            aspect.aspectRatio = 2.16533f;
        }
        else
        {
            RectTransform rt = transform as RectTransform;
            // Only right-anchored rects are widened; for example, offsetMin.x 0 and offsetMax.x 0
            // become -44 and 44.
            if (rt.anchorMax.x == 1)
            {
                rt.offsetMin = new Vector2(rt.offsetMin.x - 1 * iPhoneX_Height, rt.offsetMin.y);
                rt.offsetMax = new Vector2(rt.offsetMax.x + 1 * iPhoneX_Height, rt.offsetMax.y);
            }
        }
    }
}
