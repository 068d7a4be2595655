using UnityEngine;
using Xunit;

public class RewardTests
{
    static string Open(string panel, QuickVarList data)
    {
        EngineHost.Reset();
        IconManager.CreateInstance();
        EngineHost.Step();
        PanelManager.OpenPanel(panel, UILAYER.NORMAL, data);
        EngineHost.Step();
        return Program.Dump("UIRoot/NORMAL/" + panel);
    }

    /// <summary>J12: GetItemPanel shows each id/count pair's icon (item table first, then equipment) and count.</summary>
    [Fact]
    public void GetItemPanelShowsTheRewardIconsAndCounts()
    {
        QuickVarList data = QuickVarList.Get();
        data.AddInt(21901001);
        data.AddInt(5);
        data.AddInt(22007001);
        data.AddInt(1);
        string dump = Open("GetItemPanel", data);
        Assert.Matches("icon \\[Image icon_diamond\\]\\s+num \\[Text \"5\"\\]", dump);
        Assert.Matches("icon \\[Image icon_ruby\\]\\s+num \\[Text \"1\"\\]", dump);
    }
}
