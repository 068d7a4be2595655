/*
 * Sets the CanvasScaler on this object to match height on screens 16:9 or wider and width on
 * narrower ones, once at start.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// canvas物体适配缩放类（该类只针对屏幕宽高比小于16:9的平板，不然的话，使用高度进行适配（应为屏幕宽高比≥于16:9的情况下，更加能看到完整的游戏画面））
/// </summary>
public class CanvasMatchByHW : MonoBehaviour
{
    /// <summary>
    /// 脚本初始化
    /// </summary>
    void Start()
    {
        //获取这个ui界面上的CanvasScaler组件
        var mCanvasScaler = base.gameObject.GetComponent<CanvasScaler>();
        //如果没有检测到这个组件，则返回
        if (mCanvasScaler == null)
        {
            return;
        }
        // E.g. 1920x1080 gives 1.778, equal to 16/9, so height is matched; 2048x1536 gives 1.333
        // and matches width.
        var sizeAspect = ((float)Screen.width) / ((float)Screen.height);

        //该类只针对屏幕宽高比小于16:9的平板，不然的话，使用高度进行适配（应为屏幕宽高比≥于16:9的情况下，更加能看到完整的游戏画面））
        if (sizeAspect >= 16.0f / 9.0f)
        {
            mCanvasScaler.matchWidthOrHeight = 1f;//以高度进行适配
        }
        else
        {
            mCanvasScaler.matchWidthOrHeight = 0.0f;//以宽度进行适配
        }

    }
}
