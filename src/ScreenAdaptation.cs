/*
 * Identifies devices by exact screen resolution, or tablets by model name, and records phone types
 * in the static iphoneType. Start logs the model, runs the check and then sets the canvas scaler
 * to Expand regardless of the result. SetScreenDpi applies a 44-unit side inset only for iphone_x.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenAdaptation : MonoBehaviour
{
    /// <summary>
    /// Only IsLiuHaiScreen assigns this, and it keeps its default when no resolution matches.
    /// </summary>
    public static IphoneType iphoneType { get; private set; }
    public Canvas canvas;
    void Start()
    {
        Debug.Log("设备型号:" + SystemInfo.deviceModel);
        IsLiuHaiScreen();   //判断是否是刘海屏手机
        canvas.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
    }
    void Update()
    {

    }


    /// <summary>
    /// 判断刘海屏手机
    /// </summary>
    public void IsLiuHaiScreen()
    {
        //获取手机型号
        string deviceModel = SystemInfo.deviceModel.ToLower().Trim();
        //获取设备宽高
        if (Screen.width == 2436 && Screen.height == 1125)
        {
            // Resolutions must match exactly with the width larger, so a portrait 1125x2436 screen
            // falls through to the model-name check.
            Debug.Log("当前是刘海屏");
            iphoneType = IphoneType.iphone_x;
            return;
        }
        else if (Screen.width == 1792 && Screen.height == 828)
        {
            iphoneType = IphoneType.iphone_xr;
            return;
        }
        else if(Screen.width == 2688 && Screen.height == 1242)
        {
            iphoneType = IphoneType.iphone_xs_max;
            return;
        }
        else if (Screen.width == 2048 && Screen.height == 1536)
        {      //ipad 6代/mini5/air2      //平板的话根据不同平板数据而定。主要还是根据宽高比判断
            Debug.Log("当前为ipad设备");
            canvas.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            return;
        }
        else
        {
            // Compares the first three lowercased characters of the model name, so any model
            // starting with 'ipa' is treated as a tablet.
            if (deviceModel.Substring(0, 3) == "ipa")       //根据设备名称区分，是平板就不加适配
            {
                Debug.Log("当前为ipad设备");
                canvas.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            }
        }
        return;
    }

    public void SetScreenDpi(IphoneType iphone)
    {
        if (iphone == IphoneType.iphone_x)     //如果是刘海xs适配
        {
            SetStretch(canvas);                       //填充模式
        }
    }
    /// <summary>
    /// 填充手机屏幕 设置偏移量
    /// </summary>
    /// <param name="canvas"></param>
    public void SetStretch(Canvas canvas)
    {
        RectTransform rect = canvas.transform as RectTransform;    // 转换
        // Moves the left edge in by 44 and the right edge in by 44, leaving the vertical edges
        // unchanged.
        rect.offsetMin = new Vector2(44, 0);
        rect.offsetMax = new Vector2(-44, 0);
    }
}
