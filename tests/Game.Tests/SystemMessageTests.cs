using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J19: notices and scrolling tips of SystemMessagePanel, opened as GameItemUtil opens it, in-process.</summary>
public class SystemMessageTests
{
    static Transform Panel { get { return GameObject.Find("UIRoot").transform.Find("HIGH/SystemMessagePanel"); } }

    static void Steps(float seconds)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
            EngineHost.Step();
    }

    static void SysInfo(params object[] values)
    {
        QuickVarList list = QuickVarList.Get();
        list.AddInt((int)SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO);
        foreach (object v in values)
            list.Add(v);
        Panel.GetComponent<SystemMessagePanel>().ShowSysMessage(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, list);
    }

    [Fact]
    public void ANoticeShowsItsLanguageTextAndHidesAfterTwoSecondsATipScrolls()
    {
        EngineHost.Reset();
        GameItemUtil.ShowSystemMessageByLanguage("system_92000002", "Ann");
        EngineHost.Step();
        SysInfo(2, "signday", "3");
        Assert.Equal(new[] { "Ann won a match!", "Day 3" }, System.Array.ConvertAll(Panel.Find("system").GetComponentsInChildren<Text>(), t => t.text));
        Steps(1.5f);
        Assert.True(Panel.Find("system/system3").gameObject.activeSelf);
        Steps(0.6f);
        Assert.Empty(Panel.Find("system").GetComponentsInChildren<Text>());
        SysInfo(1, "name_21901001");
        Steps(0.2f);
        Assert.Equal("Green Diamond", Panel.Find("tips/Text").GetComponent<Text>().text);
        Assert.True(Panel.Find("tips/Text").localPosition.x < 0);
        EngineHost.Reset();
    }
}
