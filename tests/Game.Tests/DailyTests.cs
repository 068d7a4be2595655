/*
 * DailyTests plays each case in a game process against the server fixture, with a new account and
 * a role named Ann in the lobby, and checks dumps of the sign-in, mail and system message panels.
 * MailTests works in-process in a running lobby: it changes the player's letter record directly
 * and checks that the mailbox follows.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sign-in, mail and system messages from the start, each test with its own new role in the lobby.</summary>
public class DailyTests : IClassFixture<ServerFixture>
{
    const string Sign = "UIRoot/NORMAL/SingInPanel/";
    const string Mail = "UIRoot/NORMAL/MessagePanel/";
    /// <summary>
    /// All letter rows share the name MessageItemCell(Clone); the scripts use this path for the top
    /// row and its buttons.
    /// </summary>
    const string Letter = Mail + "letters/content/MessageItemCell(Clone)/";

    /// <summary>Plays the commands in the lobby of a new role of a new account.</summary>
    static string PlayInLobby(string account, string commands)
    {
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + account + "\"}");
        const string create = "UIRoot/NORMAL/CreateRolePanel/";
        return GameProcess.Play("wait 2; type " + create + "inputRoleName Ann; click " + create + "girl; click " + create + "enterGame; wait 3; " + commands, dir).Replace("\r", "");
    }

    [Fact]
    public void SignInShowsSevenDaysAndAClaimTurnsTheDayClaimed()
    {
        string output = PlayInLobby("signin", "click UIRoot/NORMAL/HobbyPanel/sign; frames 2; dump " + Sign + "days/content; click " + Sign + "get; wait 1; dump " + Sign + "; dump UIRoot/HIGH/SystemMessagePanel/system");
        // Before the claim, Day 1 has its sign mark hidden and its get button showing.
        Assert.Contains("day [Text \"Day 1\"]\n    icon [Image icon_gold]\n    num [Text \"100\"]\n    sign (inactive)\n    get\n", output);
        Assert.Contains("day [Text \"Day 7\"]\n    icon [Image icon_diamond]\n    num [Text \"50\"]", output);
        // The whole-panel dump nests the day rows two levels deeper, so this eight-space form
        // matches only the dump after the claim, where Day 1 shows sign and hides get.
        Assert.Contains("day [Text \"Day 1\"]\n        icon [Image icon_gold]\n        num [Text \"100\"]\n        sign\n        get (inactive)\n", output);
        // After the claim, the panel's get and double buttons hide and geted shows.
        Assert.Contains("  get (inactive)\n  geted\n  double (inactive)\n", output);
        Assert.Contains("  system3\n    Text [Text \"Day 1\"]\n", output);
    }

    [Fact]
    public void DoubleSignInPlaysTheVideoThenSendsTheDoubledSignIn()
    {
        string output = PlayInLobby("signdouble", "click UIRoot/NORMAL/HobbyPanel/sign; frames 2; click " + Sign + "double; wait 1; dump " + Sign);
        Assert.Matches("showAd[\\s\\S]*广告播放结束[\\s\\S]*请求双倍奖励[\\s\\S]*签到状态改变", output);
        Assert.Contains("  get (inactive)\n  geted\n  double (inactive)\n", output);
    }

    [Fact]
    public void MailListsNewestFirstShowsALetterTakesItsAttachmentAndDeletesIt()
    {
        string output = PlayInLobby("mail", "click UIRoot/NORMAL/HobbyPanel/mail; frames 2; dump " + Mail + "letters/content; click " + Letter + "look; wait 1; dump "
            + Mail + "show; click " + Mail + "show/take; wait 1; click UIRoot/NORMAL/HobbyPanel/bag; frames 2; dump UIRoot/NORMAL/BagPanel/itemnum; click " + Letter + "delete; wait 1; dump " + Mail + "letters/content");
        // Gift, the newest, is listed above Welcome; the unread Gift row shows look and hides get
        // and delete.
        Assert.Contains("content\n  MessageItemCell(Clone)\n    name [Text \"System\"]\n    title [Text \"Gift\"]\n    look\n    get (inactive)\n    delete (inactive)\n  MessageItemCell(Clone)\n    name [Text \"System\"]\n    title [Text \"Welcome\"]", output);
        Assert.Contains("title\n      Text [Text \"Gift\"]\n    content\n      Text [Text \"A gift for you.\"]", output);
        Assert.Contains("icon [Image icon_diamond]\n        num [Text \"5\"]", output);
        Assert.Contains("itemnum [Text \"4/20\"]", output);
        // The last dump follows the delete: Welcome stays and no Gift is left.
        string after = output.Substring(output.LastIndexOf("> dump"));
        Assert.Contains("title [Text \"Welcome\"]", after);
        Assert.DoesNotContain("Gift", after);
    }

    [Fact]
    public void AnEmptyMailboxShowsItsHint()
    {
        // Reads, claims and deletes Gift, then opens Welcome, closes and reopens the mailbox, and
        // deletes Welcome, which by then is the top row.
        string output = PlayInLobby("mailempty", "click UIRoot/NORMAL/HobbyPanel/mail; frames 2; click " + Letter + "look; wait 1; click " + Mail + "show/take; wait 1; click "
            + Letter + "delete; wait 1; click " + Letter + "look; wait 1; click " + Mail + "close; frames 2; click UIRoot/NORMAL/HobbyPanel/mail; frames 2; click " + Letter + "delete; wait 1; dump " + Mail + "hint");
        // The hint line right after the dump header carries no (inactive), so the hint is showing.
        Assert.Contains("> dump " + Mail + "hint\nhint\n", output);
    }

    [Fact]
    public void ServerSystemMessageShowsANoticeThatHidesAfterTwoSeconds()
    {
        // Typing 41 characters raises the first notice, and the sign-in claim raises a second one.
        // Both show after a second, and both are hidden two seconds later.
        string output = PlayInLobby("notice", "click UIRoot/NORMAL/CityChatUIPanel/open; wait 1; type UIRoot/NORMAL/NewChatUIPanel/content/input/inputtext " + new string('x', 41)
            + "; click UIRoot/NORMAL/HobbyPanel/sign; frames 2; click " + Sign + "get; wait 1; dump UIRoot/HIGH/SystemMessagePanel/system; wait 2; dump UIRoot/HIGH/SystemMessagePanel/system");
        Assert.Contains("  system3\n    Text [Text \"Too many characters\"]\n  system2\n    Text [Text \"Day 1\"]\n", output);
        Assert.Contains("  system3 (inactive)\n    Text [Text \"Too many characters\"]\n  system2 (inactive)\n    Text [Text \"Day 1\"]\n", output);
    }
}

/// <summary>In-process: the mailbox follows letters that come and go while one is opened, and while it is closed.</summary>
[Collection("InGame")]
public class MailTests
{
    const string Rec = "RecvLetterRec";

    [Fact]
    public void TheOpenedLetterStaysSelectedAndAReopenedBoxShowsItsRows()
    {
        InGame.Lobby();
        NetObject me = NetObjectManager.MainPlayer;
        // A new letter row with id 3 and the strings System and News; the None columns are left
        // unset.
        var news = new List<Variant> { Variant.MakeForInt64(3), Variant.MakeForString("System"), Variant.None, Variant.None, Variant.None, Variant.MakeForString("News") };
        PanelManager.OpenPanel("MessagePanel");
        Transform panel = Program.Find("UIRoot/NORMAL/MessagePanel").transform;
        Transform letters = panel.Find("letters/content");
        Text title = panel.Find("show/letter/title/Text").GetComponent<Text>();
        Program.Click(letters.GetChild(0).Find("look").gameObject);
        InGame.StepUntil(() => title.text == "Gift");
        // A letter comes above the opened Gift: take claims Gift.
        me.AddRecordRow(Rec, -1, news);
        Program.Click(panel.Find("show/take").gameObject);
        // With News added, the view lists News, Gift, Welcome, so Gift is child 1. Waiting for its
        // delete button confirms that the take reached Gift and not the new top row.
        InGame.StepUntil(() => letters.GetChild(1).Find("delete").gameObject.activeSelf);
        // News above Gift goes, then a read flag changes.
        me.RemoveRecordRow(Rec, 2);
        me.SetRecordValue(Rec, 1, 10, Variant.MakeForInt(1));
        Assert.Equal("Gift", title.text);
        // The opened last letter goes, then a read flag changes.
        Program.Click(letters.GetChild(1).Find("look").gameObject);
        InGame.StepUntil(() => title.text == "Welcome");
        me.RemoveRecordRow(Rec, 0);
        me.SetRecordValue(Rec, 0, 10, Variant.MakeForInt(1));
        Assert.Equal("Gift", title.text);
        // Reopened after rows went or came while closed.
        PanelManager.ClosePanel("MessagePanel");
        me.RemoveRecordRow(Rec, 0);
        PanelManager.OpenPanel("MessagePanel");
        // Gift, the last row, was removed while the box was closed, so the reopened box has no
        // rows.
        Assert.Equal(0, letters.childCount);
        PanelManager.ClosePanel("MessagePanel");
        me.AddRecordRow(Rec, -1, news);
        PanelManager.OpenPanel("MessagePanel");
        // A row added while the box was closed must hide the empty hint when it reopens.
        Assert.False(panel.Find("hint").gameObject.activeSelf);
        PanelManager.ClosePanel("MessagePanel", true);
    }
}
