using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The shop: the coin tab's rows, remove-ads, the coin exchange; a paid gem stays unpaid.</summary>
public class ShopTests : IClassFixture<ServerFixture>
{
    /// <summary>From the start into the lobby: a new account creates its role, which enters.</summary>
    public const string ToLobby = "wait 3; type UIRoot/NORMAL/CreateRolePanel/inputRoleName Shopper; click UIRoot/NORMAL/CreateRolePanel/girl; click UIRoot/NORMAL/CreateRolePanel/enterGame; wait 3";
    public const string Rows = "UIRoot/NORMAL/BuyDiamondPanel/Scroll/Content";

    /// <summary>A persistent folder whose saved client config logs in as a new account.</summary>
    public static string NewAccount()
    {
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + Path.GetFileName(dir) + "\"}");
        return dir;
    }

    [Fact]
    public void CoinTabListsItsRowsRemoveAdsHidesItsRowExchangeChangesTheLobby()
    {
        // 60 videos of 10 diamonds: 700, enough for remove-ads (600) and then the exchange (100)
        string videos = new StringBuilder().Insert(0, "click UIRoot/NORMAL/HobbyPanel/free; frames 3; ", 60).ToString();
        string output = GameProcess.Play(ToLobby + "; " + videos + "click UIRoot/NORMAL/HobbyPanel/buygold; wait 1; dump " + Rows
            + "; click Coin(Clone); wait 3; dump " + Rows + "; click Coin(Clone); wait 3; dump UIRoot/NORMAL/HobbyPanel", NewAccount());
        string[] dumps = output.Split("> dump");
        Assert.Equal(4, dumps.Length);
        // remove-ads row first, then the exchange: amount, price, description, icon and flag
        Assert.Matches("Coin\\(Clone\\)\\s+Num \\[Text \"\"\\]\\s+Price \\[Text \"600\"\\]\\s+Desc \\[Text \"去除广告\"\\]\\s+Icon \\[Image icon_iad\\]\\s+Flag \\[Image shop_label_red\\]\\s+Text \\[Text \"Hot\"\\]", dumps[1]);
        Assert.Matches("Coin\\(Clone\\)\\s+Num \\[Text \"\\+1000\"\\]\\s+Price \\[Text \"100\"\\]\\s+Desc \\[Text \"兑换1000金币\"\\]\\s+Icon \\[Image icon_gold\\]\\s+Flag \\(inactive\\)", dumps[1]);
        // HasBuyIAD 1 from the server: the row hides, the exchange stays
        Assert.Matches("Coin\\(Clone\\) \\(inactive\\)\\s+Num \\[Text \"\"\\]", dumps[2]);
        Assert.Matches("Coin\\(Clone\\)\\s+Num \\[Text \"\\+1000\"\\]", dumps[2]);
        // 1000 coins for 100 diamonds
        Assert.Contains("gold [Text \"2000\"]", dumps[3]);
        Assert.Contains("diamond [Text \"0\"]", dumps[3]);
        // The lobby shows a prize (PrizePanel, whose view is not here) for each video's diamonds, none for the two spends.
        Assert.Equal(60, output.Split("Panel view UI/PrizePanel is missing").Length - 1);
    }

    /// <summary>
    /// One game run in this process (the game's managers live for the whole process, so there is one such run): the bag
    /// follows its views' adds and removes (grid, count, slots); the gem tab sizes the free row's icon and hides a paid
    /// row (test stage); the request a paid row sends, made here by the test, gets the server's bill and ends there: no
    /// diamonds come.
    /// </summary>
    [Fact]
    public void BagFollowsViewChangesAndAPaidGemStaysUnpaid()
    {
        var log = new StringBuilder();
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", NewAccount());
        Debug.logged = (type, text) => log.AppendLine(text);
        try
        {
            EngineHost.Reset();
            FirstScene.Build();
            Program.Type(FrameUntil(() => GameObject.Find("UIRoot/NORMAL/CreateRolePanel/inputRoleName")), "Payer");
            Program.Click(Program.Find("UIRoot/NORMAL/CreateRolePanel/girl"));
            Program.Click(Program.Find("UIRoot/NORMAL/CreateRolePanel/enterGame"));
            Program.Click(FrameUntil(() => GameObject.Find("UIRoot/NORMAL/HobbyPanel/bag")));
            Program.Frames(2);
            NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL).RemoveObject(1);
            NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP).RemoveObject(1);
            NetObject shoe = new NetObject(1, 0);
            shoe.SetProperty("EquipType", Variant.MakeForString("Shoe"));
            NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP).AddObject(3, shoe);
            Program.Frames(2);
            string bag = Program.Dump("UIRoot/NORMAL/BagPanel").Replace("\r", "");
            Assert.Contains("itemnum [Text \"2/20\"]", bag);
            Assert.Contains("hat\n    golve\n    cloth\n    trousers\n    shoe\n      cell(Clone)\n", bag);
            Assert.Matches("content\n      cell\\(Clone\\)\n        icon \\(inactive\\).*\n      cell\\(Clone\\)\n        icon \\[Image icon_diamond\\]", bag);

            PanelManager.ClosePanel("BagPanel");
            Program.Click(Program.Find("UIRoot/NORMAL/HobbyPanel/buydiamond"));
            Program.Frames(30);
            Transform rows = Program.Find(Rows).transform;
            Assert.Equal(new Vector2(100, 100), ((RectTransform)rows.GetChild(0).Find("Gem(Clone)/Icon")).sizeDelta);
            Assert.False(rows.GetChild(1).Find("Gem(Clone)").gameObject.activeSelf);
            int diamonds = NetObjectManager.MainPlayer.GetPropInt("Diamonds", 0);

            NetworkManager.SendBuyDiamondsRequest(4);
            Assert.True(FrameUntil(() => log.ToString().Contains("订单号:")));
            Program.Frames(30);
            Assert.Equal(diamonds, NetObjectManager.MainPlayer.GetPropInt("Diamonds", 0));
        }
        finally
        {
            Debug.logged = null;
            NetworkManager.Disconnect();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", null);
            EngineHost.Reset();
        }
    }

    /// <summary>The shop's table, unloaded and loaded again, lists each row once.</summary>
    [Fact]
    public void TheShopTableLoadedAgainListsEachRowOnce()
    {
        var loader = new DiamondPriceCfgLoader();
        loader.Load();
        int gold = loader.GetGoldList().Count, diamond = loader.GetDiamondList().Count;
        loader.Unload();
        loader.Load();
        Assert.Equal(gold + " " + diamond, loader.GetGoldList().Count + " " + loader.GetDiamondList().Count);
    }

    /// <summary>Runs frames until found gives something (at most 20 s of frames).</summary>
    static T FrameUntil<T>(Func<T> found)
    {
        T value = found();
        for (int i = 0; i < 600 && (value == null || value.Equals(false)); i++)
        {
            Program.Frames(1);
            value = found();
        }
        return value;
    }
}
