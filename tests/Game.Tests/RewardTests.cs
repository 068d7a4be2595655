using UnityEngine;
using Xunit;

public class RewardTests
{
    /// <summary>A new run with the icon manager started.</summary>
    static void NewRun()
    {
        EngineHost.Reset();
        IconManager.CreateInstance();
        EngineHost.Step();
    }

    static string Open(string panel, QuickVarList data)
    {
        NewRun();
        PanelManager.OpenPanel(panel, UILAYER.NORMAL, data);
        EngineHost.Step();
        return Program.Dump("UIRoot/NORMAL/" + panel);
    }

    /// <summary>J12: GetItemPanel shows each id/count pair's icon (item table first, then equipment) and count.</summary>
    [Fact]
    public void GetItemPanelShowsTheRewardIconsAndCounts()
    {
        PlayerPrefs.SetInt("LangUage", 1);
        QuickVarList data = QuickVarList.Get();
        data.AddInt(21901001);
        data.AddInt(5);
        data.AddInt(22007001);
        data.AddInt(1);
        string dump = Open("GetItemPanel", data);
        Assert.Matches("icon \\[Image icon_diamond\\]\\s+num \\[Text \"5\"\\]", dump);
        Assert.Matches("icon \\[Image icon_ruby\\]\\s+num \\[Text \"1\"\\]\\s+name \\[Text \"Ruby\"\\]", dump);
    }

    /// <summary>J12: TipsUtil opens TipsPanel with the item's name, icon and description and the button, whose click runs the callback and closes.</summary>
    [Fact]
    public void TipShowsTheItemAndItsButtonRunsTheCallback()
    {
        PlayerPrefs.SetInt("LangUage", 0);
        NewRun();
        bool used = false;
        TipsUtil.ShowTipsByOneCallback(21001001, BUTTON_CONTENT.Use, () => used = true, "");
        EngineHost.Step();
        string dump = Program.Dump("UIRoot/NORMAL/TipsPanel").Replace("\r", "");
        Assert.Contains("name [Text \"Speed Potion\"]\n  icon [Image icon_item]\n  des [Text \"短时间内加速\"]\n  btn\n    name [Text \"Use\"]", dump);
        Program.Click(Program.Find("UIRoot/NORMAL/TipsPanel/btn"));
        EngineHost.Step();
        Assert.True(used);
        Assert.Null(GameObject.Find("UIRoot/NORMAL/TipsPanel"));
    }
}
