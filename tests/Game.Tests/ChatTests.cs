/*
 * Three classes test chat. ChatTests runs a game process against the server fixture: each test
 * creates a role named Alice under an account name of its own, plays a command script and reads
 * dumps of the chat panels. ChatFormatTests builds a ChatModuleManager in-process and feeds it
 * server chat lines through its private OnServerChat. ChatRowTests reuses a pooled row in a
 * running lobby.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The chat window and the GM console against the server stand-in; each test plays a new role of its own account.</summary>
public class ChatTests : IClassFixture<ServerFixture>
{
    const string City = "UIRoot/NORMAL/CityChatUIPanel/";
    const string Chat = "UIRoot/NORMAL/NewChatUIPanel/content/";
    const string Gm = "UIRoot/HIGH/ChatPanel/";

    /// <summary>From the start a new role enters the lobby, then the commands run.</summary>
    static string Play(string account, string commands)
    {
        // Writes the account into clientConfig.json in a fresh persistent folder and creates the
        // role before running the given commands. Carriage returns are stripped so the asserts can
        // match on \n alone.
        const string create = "UIRoot/NORMAL/CreateRolePanel/";
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + account + "\"}");
        return GameProcess.Play("wait 2; type " + create + "inputRoleName Alice; click " + create + "girl; click " + create + "enterGame; wait 1; " + commands, dir).Replace("\r", "");
    }

    [Fact]
    public void SentLineComesBackFilteredInTheWorldListWithTheEmoticonCode()
    {
        string output = Play("chatline", "click " + City + "open; wait 1; type " + Chat + "input/inputtext hello damn; click " + Chat + "input/face; click "
            + Chat + "chatframe/faces/list/FaceCell(Clone); click " + Chat + "input/send; wait 1; dump " + Chat + "chat/list; dump " + City + "chat/list");
        // In the world list, the row shows the speaker and a text in which damn is masked as four
        // asterisks and the chosen face is appended as #01.
        Assert.Matches("role\\(Clone\\)\\n\\s+head\\n\\s+frame\\n\\s+icon\\n\\s+name \\[Text \"Alice\"\\]\\n\\s+content \\[Text \"hello \\*\\*\\*\\*#01\"\\]", output);
        // The city list shows the same filtered line under the name, which there ends in a colon.
        Assert.Contains("name [Text \"Alice:\"]\n    content [Text \"hello ****#01\"]", output);
    }

    [Fact]
    public void ReturnOpensTheConsoleAndTheServerAnswersTheCommand()
    {
        // The first Return opens the console, and two frames pass before typing into it. The
        // second Return sends the command, after which the input must be empty and both a done
        // line and a red failed line must show.
        string output = Play("chatgm", "key Return; frames 2; type " + Gm + "input make gold; key Return; wait 1; dump " + Gm + "; click " + City + "system; dump " + City + "chat/list");
        Assert.Contains("input [InputField \"\"]", output);
        Assert.Contains("content [Text \"GM command done\"]", output);
        Assert.Contains("content [Text \"<color=red>failed</color>\"]", output);
    }

    /// <summary>The debug key 1 sends its GM command (pause_all_ai) without the console, and the server's done line shows.</summary>
    [Fact]
    public void DebugKeyOneSendsItsGmCommand()
    {
        string output = Play("chatkey1", "key Alpha1; wait 1; click " + City + "system; dump " + City + "chat/list");
        Assert.Contains("content [Text \"GM command done\"]", output);
    }

    [Fact]
    public void InputPastFortyCharactersIsCutWithTheMessage()
    {
        // 41 characters are typed; the field keeps 40, and the system message panel shows the
        // refusal.
        string output = Play("chat40", "click " + City + "open; wait 1; type " + Chat + "input/inputtext " + new string('x', 41) + "; dump " + Chat + "input; dump UIRoot/HIGH/SystemMessagePanel/system");
        Assert.Contains("inputtext [InputField \"" + new string('x', 40) + "\"]", output);
        Assert.Contains("[Text \"Too many characters\"]", output);
    }

    [Fact]
    public void MutedPlayerIsRefusedWithTheEndTime()
    {
        // silent 60 is sent from the console, which is then closed before the world chat is opened
        // and the line is sent.
        string output = Play("chatmute", "key Return; frames 2; type " + Gm + "input silent 60; key Return; wait 1; click " + Gm + "close; click " + City + "open; wait 1; type "
            + Chat + "input/inputtext quiet please; click " + Chat + "input/send; wait 1; dump " + Chat + "chat/list; dump UIRoot/HIGH/SystemMessagePanel/system");
        Assert.Matches("\\[Text \"You are muted until \\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d\"\\]", output);
        // Only the output from the first dump on is checked, which leaves out what was printed
        // while the line was typed and sent.
        Assert.DoesNotContain("quiet please", output.Substring(output.IndexOf("> dump")));
    }

    [Fact]
    public void TheSystemTabStaysOnSystemLinesWhenAWorldLineArrives()
    {
        string output = Play("chatsystem", "click " + City + "system; click " + City + "open; wait 1; type " + Chat + "input/inputtext hi all; click " + Chat + "input/send; wait 1; dump " + City);
        string city = output.Substring(output.LastIndexOf("> dump"));
        // The select marker directly under system, four spaces deep, shows that the system tab is
        // still the chosen one after the world line arrived.
        Assert.Contains("system\n    select\n", city);
        Assert.DoesNotContain("hi all", city);
    }
}

/// <summary>Special codes in chat text, server chat lines and the chat list (no server needed).</summary>
public class ChatFormatTests
{
    /// <summary>
    /// The list starts with the chat message id, then the given values. OnServerChat is private, so
    /// it is reached by reflection; if that method were renamed, GetMethod would give null and the
    /// call would throw.
    /// </summary>
    static void ServerChat(ChatModuleManager chat, params object[] values)
    {
        QuickVarList list = QuickVarList.Get();
        list.AddInt((int)SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT);
        foreach (object v in values)
            list.Add(v);
        typeof(ChatModuleManager).GetMethod("OnServerChat", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(chat, new object[] { SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, list });
    }

    [Fact]
    public void SystemLinesFillTheirParametersAndPaidLinesGoOnlyToThePaidList()
    {
        ChatModuleManager chat = new GameObject("chat").AddComponent<ChatModuleManager>();
        // A system line naming a language key whose parameter Ann must be filled into the stored
        // text.
        ServerChat(chat, (int)CHAT_CHANNEL.System, "system_92000002", 1, "Ann");
        var total = ChatModuleManager.GetChatData((int)CHAT_CHANNEL.Total);
        Assert.Equal(GameItemUtil.GetLanguageThenFormat("system_92000002", "Ann"), total[total.Count - 1].text);
        ServerChat(chat, (int)CHAT_CHANNEL.Paid, "Bob", "big news");
        PaidChat paid;
        // The paid line is stored apart, read back with index -1, and is absent from the total
        // list.
        Assert.True(ChatModuleManager.TryGetPaidChat(-1, out paid) && paid.content == "big news");
        Assert.DoesNotContain(total, d => d.text == "big news");
    }

    [Fact]
    public void RefreshGivesTheDataIndexOnceTheListHasSlid()
    {
        EngineHost.Reset();
        PanelManager.OpenPanel("WorldChatUIPanel");
        ChatControl control = Program.Find("UIRoot/NORMAL/WorldChatUIPanel/chat").GetComponent<ChatControl>();
        var shown = new List<int>();
        control.ItemShowHandler = (cell, index) => shown.Add(index);
        control.Resume(10);
        shown.Clear();
        // After ten items are shown, Refresh(8) must call the show handler only for the items from
        // index 8 to the end, that is 8 and 9.
        control.Refresh(8);
        Assert.Equal(new[] { 8, 9 }, shown);
        EngineHost.Reset();
    }

    [Fact]
    public void PositionCodeBecomesALinkToTheScenePlace()
    {
        ChatModuleManager chat = new GameObject("chat").AddComponent<ChatModuleManager>();
        // The code between the two ¥ marks becomes a coloured href whose content holds the code's
        // numbers after 10 and whose text is a coordinate pair. The text around the code stays as
        // it was.
        Assert.Equal("go <href color=7FFF00FF content=10,1001_0_1_2_3><color=#7FFF00>(1,3)</color></href>!", chat.FormatSpecial("go ¥psi_1001_0_1_2_3¥!"));
    }
}

/// <summary>In-process: a pooled chat row used again for another speaker.</summary>
[Collection("InGame")]
public class ChatRowTests
{
    [Fact]
    public void AReusedRowShowsAnotherSpeakersNameInTheViewsColour()
    {
        InGame.Lobby();
        LoopViewPool pool = Program.Find("UIRoot/NORMAL/CityChatUIPanel/chat/pool").GetComponent<LoopViewPool>();
        ChatInCityCell cell = pool.FetchItem<ChatInCityCell>();
        // The colour a fresh row's name has, before any own-name styling.
        Color plain = cell.Manifest.name.color;
        cell.SetChatData(new ChatData { speakerName = NetObjectManager.MainPlayer.GetPropString("Name") });
        cell.SetName("me:");
        // The row goes back to the pool and is fetched again as a reused row, so Bob's name must
        // show the fresh colour and not the one the own name may have given it.
        pool.PutItem<ChatInCityCell>(cell.gameObject);
        cell = pool.FetchItem<ChatInCityCell>();
        cell.SetChatData(new ChatData { speakerName = "Bob" });
        cell.SetName("Bob:");
        Assert.Equal(plain, cell.Manifest.name.color);
    }
}
