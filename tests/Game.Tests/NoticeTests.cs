/*
 * Checks CommonMessagePanel, opened by name through PanelManager, in its two Init forms: a yes/no
 * confirm that shows a message, and a one-button notice with an option toggle whose state goes to
 * a callback. Clicks go straight to each button's TriggerListener. Every callback appends to one
 * string, so its final value shows which callbacks ran and in what order.
 */
using UnityEngine;
using Xunit;

/// <summary>The panels that no code in src opens: each opens by its name, in-process.</summary>
public class NoticeTests
{
    static GameObject Find(string path)
    {
        // Looks under UIRoot, so the panel must be in the NORMAL layer; a missing path throws
        // instead of returning null.
        return GameObject.Find("UIRoot").transform.Find(path).gameObject;
    }

    [Fact]
    public void ConfirmDialogButtonsCallBackAndClose()
    {
        EngineHost.Reset();
        string called = "";
        PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel").Init(() => called += "yes", () => called += "no", "Sure?");
        Assert.Equal("Sure?", Find("NORMAL/CommonMessagePanel/message").GetComponent<UnityEngine.UI.Text>().text);
        // The yes/no form keeps the single-button yes2 hidden.
        Assert.False(Find("NORMAL/CommonMessagePanel/yes2").activeSelf);
        Find("NORMAL/CommonMessagePanel/no").GetComponent<TriggerListener>().OnPointerClick(null);
        Assert.False(PanelManager.IsOpen("CommonMessagePanel"));
        EngineHost.Step();
        PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel").Init(() => called += "yes", "Done", true, "Don't ask again", on => called += on);
        Find("NORMAL/CommonMessagePanel/yes2").GetComponent<TriggerListener>().OnPointerClick(null);
        // "no" comes from the first dialog, then "yes" and the option's True from yes2, so the
        // confirm callback runs before the option callback.
        Assert.Equal("noyesTrue", called);
        EngineHost.Reset();
    }

    [Fact]
    public void AnOptionSwitchedOffIsReportedOnConfirm()
    {
        EngineHost.Reset();
        string called = "";
        PanelManager.OpenPanel<CommonMessagePanel>("CommonMessagePanel").Init(() => called += "yes", "Done", true, "Don't ask again", on => called += on);
        // The option starts on, so one click switches it off and the confirm reports False.
        Find("NORMAL/CommonMessagePanel/option").GetComponent<TriggerListener>().OnPointerClick(null);
        Find("NORMAL/CommonMessagePanel/yes2").GetComponent<TriggerListener>().OnPointerClick(null);
        Assert.Equal("yesFalse", called);
        EngineHost.Reset();
    }
}
