using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The lobby and its screens, each test with its own account that creates a role and enters (the help list's move runs in this process).</summary>
public class LobbyTests : IClassFixture<ServerFixture>
{
    const string Create = "UIRoot/NORMAL/CreateRolePanel/";
    const string Hobby = "UIRoot/NORMAL/HobbyPanel/";
    const string Setting = "UIRoot/NORMAL/SettingPanel/";

    /// <summary>Plays the commands in the lobby of a new role of account.</summary>
    static string InLobby(string account, string commands, string dir = null)
    {
        // Passing a folder lets a test read its saved files afterwards or play a second run in it.
        dir = dir ?? GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + account + "\"}");
        // "wait 2" gives the login time to reach the create panel. Play turns each "; " into a
        // line break and adds "quit". Dropping "\r" lets the assertions match on "\n" alone.
        return GameProcess.Play("wait 2; type " + Create + "inputRoleName " + account + "; click " + Create + "girl; click "
            + Create + "enterGame; wait 1; " + commands, dir).Replace("\r", "");
    }

    [Fact]
    public void LobbyButtonsOpenTheirPanelsAndADiamondChangeShows()
    {
        string output = InLobby("buttons", "click " + Hobby + "help; click " + Hobby + "setting; click " + Hobby + "bag; click " + Hobby + "mail; "
            + "click " + Hobby + "sign; click " + Hobby + "joinbtn; click " + Hobby + "cup; click " + Hobby + "creatbtn; wait 1; click " + Hobby + "startbtn; "
            + "click " + Hobby + "free; wait 3; dump UIRoot/NORMAL");
        // Each panel must appear two spaces in, as a direct child of UIRoot/NORMAL.
        foreach (string panel in new[] { "HelpPanel", "SettingPanel", "BagPanel", "MessagePanel", "SingInPanel", "JoinRoomPanel", "TeamPanel", "MatchPanel" })
            Assert.Contains("\n  " + panel + "\n", output);
        Assert.Contains("Panel view UI/RankListPanel is missing", output);
        // 110 is not the 100 a new role starts with, so one of the clicks changed the diamonds and
        // the lobby text followed.
        Assert.Contains("diamond [Text \"110\"]", output);
    }

    [Fact]
    public void SettingsSaveVolumesQualityAndLanguageThenLogOutAndQuit()
    {
        // Made first so the saved prefs and a second run can use the same folder.
        string dir = GameProcess.NewPersistentFolder();
        string output = InLobby("settings", "click " + Hobby + "help; click " + Hobby + "setting; type " + Setting + "hobby/music 0.3; "
            + "type " + Setting + "hobby/voice 0.6; click " + Setting + "hobby/quality/high; click " + Setting + "hobby/lang; "
            + "click " + Setting + "language/list/content/cell(Clone)[1]/icon; dump " + Setting + "hobby; dump UIRoot/NORMAL/HelpPanel/scroll/content; "
            + "click " + Setting + "hobby/logout; wait 2; dump UIRoot/NORMAL", dir);
        Assert.Contains("music [Slider 0.3]\n  voice [Slider 0.6]", output);
        // The "select" mark must be a child of the "high" quality node.
        Assert.Matches("high\n\\s+select\n", output);
        Assert.Contains("text [Text \"English\"]", output);
        Assert.Contains("name [Text \"Jumping\"]", output);
        Assert.Contains("rolename [Text \"settings\"]", output);
        // After logout the settings panel is no longer under NORMAL.
        Assert.DoesNotContain("\n  SettingPanel\n", output);
        // The prefs file holds key=value lines. High quality is saved as 2, and the language cell
        // clicked, [1], as 1.
        string prefs = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt"));
        Assert.Contains("MusicVolume=0.3", prefs);
        Assert.Contains("GameQuality=2", prefs);
        Assert.Contains("LangUage=1", prefs);
        // In the second run the account already has a role, so the choose panel's enterGame enters
        // the lobby. The slider shows that the saved music volume was loaded.
        output = GameProcess.Play("wait 2; click UIRoot/NORMAL/ChooseRolePanel/enterGame; wait 1; click " + Hobby + "setting; dump " + Setting + "hobby/music; "
            + "click " + Setting + "hobby/quit; dump", dir).Replace("\r", "");
        Assert.Contains("music [Slider 0.3]", output);
        // "quit" ends the Player, so its click is echoed with "> " but the dump after it is never
        // run.
        Assert.Contains("> click " + Setting + "hobby/quit\n", output);
        Assert.DoesNotContain("> dump\n", output);
    }

    [Fact]
    public void HelpListsTheHelpRows()
    {
        string output = InLobby("help", "click " + Hobby + "help; dump UIRoot/NORMAL/HelpPanel/scroll/content");
        Assert.Contains("icon [Image help_0]\n    name [Text \"跳跃\"]\n    desc [Text \"按住跳跃键蓄力\"]", output);
        Assert.Contains("icon [Image help_1]\n    name [Text \"淘汰\"]\n    desc [Text \"掉落太远会被淘汰\"]", output);
    }

    [Fact]
    public void TheHelpListMovedToItsFirstRowShowsTheRowsFromTheFirst()
    {
        EngineHost.Reset();
        IconManager.CreateInstance();
        EngineHost.Step();
        PanelManager.OpenPanel("HelpPanel");
        EngineHost.Step();
        // Movement(0) moves the list to its first row, so the first two children must show the
        // first two rows' sprites.
        Program.Find("UIRoot/NORMAL/HelpPanel/scroll").GetComponent<LoopVerticalScrollView>().Movement(0);
        Transform content = Program.Find("UIRoot/NORMAL/HelpPanel/scroll/content").transform;
        Assert.Equal("help_0", content.GetChild(0).GetComponentInChildren<SImage>().spriteName);
        Assert.Equal("help_1", content.GetChild(1).GetComponentInChildren<SImage>().spriteName);
    }

    [Fact]
    public void BagShowsThePlayerTheWornItemsInTheirSlotsAndTheBagGrid()
    {
        string output = InLobby("bag", "click " + Hobby + "bag; dump UIRoot/NORMAL/BagPanel");
        // The level and id are read from the bag's header. "3/20" is the item count over the grid
        // size.
        Assert.Matches("name \\[Text \"bag\"\\]\n  level \\[Text \"LV.1\"\\]\n  gameid \\[Text \"\\d+\"\\]\n  itemnum \\[Text \"3/20\"\\]", output);
        // The hat slot holds one equip icon, and the golve slot follows with no cell.
        Assert.Contains("hat\n      cell(Clone)\n        icon [Image icon_equip]\n    golve\n", output);
        Assert.Contains("ruby\n      cell(Clone)\n        icon [Image icon_ruby]", output);
        // The grid lists an item, two diamonds and then a cell whose icon is inactive.
        Assert.Matches("content\n      cell\\(Clone\\)\n        icon \\[Image icon_item\\]\n      cell\\(Clone\\)\n        icon \\[Image icon_diamond\\]\n"
            + "      cell\\(Clone\\)\n        icon \\[Image icon_diamond\\]\n      cell\\(Clone\\)\n        icon \\(inactive\\)", output);
    }
}
