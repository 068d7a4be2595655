/*
 * Stretches an image to fill its parent, then scales it up once at start so that its
 * aspect-preserved picture covers the whole screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMaskScale : MonoBehaviour
{
    void Start()
    {
        Image img = this.GetComponent<Image>();

        img.preserveAspect = true;

        RectTransform rt = this.transform as RectTransform;

        rt.anchorMin = new Vector2(0, 0);
        rt.anchorMax = new Vector2(1, 1);
        rt.offsetMin = new Vector2(0, 0);
        rt.offsetMax = new Vector2(0, 0);

        //计算缩放值
        float curWidth = Screen.width;
        float curHeight = Screen.height;

        float maskWidth = img.preferredWidth;
        float maskHeight = img.preferredHeight;

        float curV = curWidth / curHeight;
        float maskV = maskWidth / maskHeight;

        // E.g. a 1920 by 1080 screen (1.78) and a square mask (1.0) multiply the scale by 1920 /
        // 1080, about 1.78.
        if (curV > maskV)
        {
            rt.localScale = rt.localScale * (curWidth / (maskV * curHeight));
        }else{
            rt.localScale = rt.localScale * (curHeight / (curWidth / maskV)) ;
        }
    }
}
