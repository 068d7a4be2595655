public class TipsUtil
{
    /// <summary>
    /// 打开确认界面
    /// </summary>
    /// <param name="ID">确认标识</param>
    /// <param name="name">确认按钮名称</param>
    /// <param name="callback">确认按钮回调</param>
    /// <param name="args">提示内容 %s 是占位符</param>
    public static void ShowTipsByOneCallback(int ID, BUTTON_CONTENT name, TipsCallBack callback, string args)
    {
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        string buttonText = GameItemUtil.GetLanguage(string.Format("Button_tips_{0}", (int)name));
        // A missing button text gives no button name instead of an empty one.
        if (!string.IsNullOrEmpty(buttonText))
        {
            names.Add(buttonText);
        }
        System.Collections.Generic.List<TipsCallBack> call_list = new System.Collections.Generic.List<TipsCallBack>();
        // With a null callback the list stays empty, so the panel gets no callback to run.
        if (callback != null)
        {
            call_list.Add(callback);
        }

        // The result is used without a null check, so a failed open throws here.
        TipsPanel tips = PanelManager.OpenPanel<TipsPanel>("TipsPanel");
        tips.ShowTips(ID, names, call_list);
    }

    /// <summary>
    /// 打开确认界面
    /// </summary>
    /// <param name="id">确认标识</param>
    /// <param name="name1">确认按钮名称</param>
    /// <param name="name2">取消按钮名称</param>
    /// <param name="callback1">确认按钮回调</param>
    /// <param name="callback2">取消按钮回调</param>
    public static void ShowTipsByTwoCallback(int id, BUTTON_CONTENT name1, BUTTON_CONTENT name2, TipsCallBack callback1, TipsCallBack callback2)
    {
    }
}
