/*
 * Tests the system messages shown by SystemMessagePanel in the HIGH layer. SysInfo builds a
 * QuickVarList that holds the SYSINFO id followed by its values and hands it to the panel. Steps
 * advances whole frames until the given seconds of frame time have passed. The tests check that a
 * language key fills the notice with its argument, and that a tip shows its translated text,
 * scrolls left and formats its extra arguments into the key's text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The system messages' rules: GameItemUtil's language texts and the scrolling tip of SystemMessagePanel, in-process.</summary>
public class SystemMessageTests
{
    /// <summary>
    /// Looked up on every use, so it finds the panel again after each EngineHost.Reset.
    /// </summary>
    static Transform Panel { get { return GameObject.Find("UIRoot").transform.Find("HIGH/SystemMessagePanel"); } }

    static void Steps(float seconds)
    {
        // Runs as many frames as fit below the given time, counted in EngineHost.FrameTime steps.
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
            EngineHost.Step();
    }

    static void SysInfo(params object[] values)
    {
        QuickVarList list = QuickVarList.Get();
        // The id leads the list, ahead of the caller's values.
        list.AddInt((int)SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO);
        foreach (object v in values)
            list.Add(v);
        Panel.GetComponent<SystemMessagePanel>().ShowSysMessage(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, list);
    }

    [Fact]
    public void LanguageTextsFillTheNoticeAndATipScrolls()
    {
        EngineHost.Reset();
        // This call brings the panel up, which lets Panel find it below.
        GameItemUtil.ShowSystemMessageByLanguage("system_92000002", "Ann");
        Assert.Equal(new[] { "Ann won a match!" }, System.Array.ConvertAll(Panel.Find("system").GetComponentsInChildren<Text>(), t => t.text));
        SysInfo(1, "name_21901001");
        Steps(0.1f);
        Assert.Equal("Green Diamond", Panel.Find("tips/Text").GetComponent<Text>().text);
        // After 0.1 s the tip text has moved left of its origin.
        Assert.True(Panel.Find("tips/Text").localPosition.x < 0);
        EngineHost.Reset();
    }

    [Fact]
    public void ATipsArgumentsFollowItsKey()
    {
        EngineHost.Reset();
        // This test opens the panel itself before sending the tip.
        PanelManager.OpenPanel("SystemMessagePanel", UILAYER.HIGH);
        SysInfo(1, "system_92000002", "Ann");
        Assert.Equal(GameItemUtil.GetLanguageThenFormat("system_92000002", "Ann"), Panel.Find("tips/Text").GetComponent<Text>().text);
        EngineHost.Reset();
    }
}
