using UnityEngine;
using UnityEngine.UI;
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

    /// <summary>Frames enough for the icon manager to pool every expired icon.</summary>
    static void Frames()
    {
        for (int i = 0; i < 10; i++)
            EngineHost.Step();
    }

    static string Open(string panel, QuickVarList data)
    {
        NewRun();
        PanelManager.OpenPanel(panel, UILAYER.NORMAL, data);
        EngineHost.Step();
        return Program.Dump("UIRoot/NORMAL/" + panel);
    }

    /// <summary>GetItemPanel shows each id/count pair's icon (item table first, then equipment) and count.</summary>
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

    /// <summary>TipsUtil opens TipsPanel with the item's name, icon and description and the button, whose click runs the callback and closes.</summary>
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

    /// <summary>An icon whose name changes releases its old sprite or texture to the icon pool, which hands it back for that name.</summary>
    [Fact]
    public void AnIconReleasesItsOldAssetWhenItsNameChanges()
    {
        NewRun();
        SImage image = new GameObject("image", typeof(Image)).AddComponent<SImage>();
        SRawImage raw = new GameObject("raw", typeof(RawImage)).AddComponent<SRawImage>();
        image.SetSpriteName("face_2");
        raw.SetSpriteName("face_3");
        Frames();
        image.SetSpriteName("face_1");
        raw.SetSpriteName("face_1");
        Frames();
        Assert.True(IconManager.GetSprite<SpriteObject>("face_2").Expired);
        Assert.True(IconManager.GetSprite<TextureObject>("face_3").Expired);
    }

    /// <summary>Icons that expire while the icon pool is full join it in place of the oldest.</summary>
    [Fact]
    public void ExpiredIconsJoinAFullPool()
    {
        NewRun();
        var icons = new SpriteObject[IconManager.SPRITE_POOL_SIZE + 2];
        for (int i = 0; i < icons.Length; i++)
            (icons[i] = IconManager.GetSprite<SpriteObject>("pooled_" + i)).Destroy();
        Frames();
        for (int i = icons.Length - 2; i < icons.Length; i++)
            Assert.Same(icons[i], IconManager.GetSprite<SpriteObject>(icons[i].assetName));
    }
}
