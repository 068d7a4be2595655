using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The chat window and the GM console (J15, J16) against the server stand-in; each test plays a new role of its own account.</summary>
public class ChatTests : IClassFixture<ServerFixture>
{
    const string City = "UIRoot/NORMAL/CityChatUIPanel/";
    const string Chat = "UIRoot/NORMAL/NewChatUIPanel/content/";
    const string Gm = "UIRoot/HIGH/ChatPanel/";

    /// <summary>From the start a new role enters the lobby, then the commands run.</summary>
    static string Play(string account, string commands)
    {
        const string create = "UIRoot/NORMAL/CreateRolePanel/";
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + account + "\"}");
        return GameProcess.Play("wait 2; type " + create + "inputRoleName Alice; click " + create + "girl; click " + create + "enterGame; wait 1; " + commands, dir).Replace("\r", "");
    }

    [Fact]
    public void SentLineComesBackFilteredInTheWorldListWithTheEmoticonCode()
    {
        string output = Play("chat15", "click " + City + "open; wait 1; type " + Chat + "input/inputtext hello damn; click " + Chat + "input/face; click "
            + Chat + "chatframe/faces/list/FaceCell(Clone); click " + Chat + "input/send; wait 1; dump " + Chat + "chat/list; dump " + City + "chat/list");
        Assert.Matches("role\\(Clone\\)\\n\\s+head\\n\\s+frame\\n\\s+icon\\n\\s+name \\[Text \"Alice\"\\]\\n\\s+content \\[Text \"hello \\*\\*\\*\\*#01\"\\]", output);
        Assert.Contains("name [Text \"Alice:\"]\n    content [Text \"hello ****#01\"]", output);
    }

    [Fact]
    public void ReturnOpensTheConsoleAndTheServerAnswersTheCommand()
    {
        string output = Play("chat16", "key Return; frames 2; type " + Gm + "input make gold; key Return; wait 1; dump " + Gm + "; click " + City + "system; dump " + City + "chat/list");
        Assert.Contains("input [InputField \"\"]", output);
        Assert.Contains("content [Text \"GM command done\"]", output);
        Assert.Contains("content [Text \"<color=red>failed</color>\"]", output);
    }

    /// <summary>J16: the debug key 1 sends its GM command (pause_all_ai) without the console, and the server's done line shows.</summary>
    [Fact]
    public void DebugKeyOneSendsItsGmCommand()
    {
        string output = Play("chatkey1", "key Alpha1; wait 1; click " + City + "system; dump " + City + "chat/list");
        Assert.Contains("content [Text \"GM command done\"]", output);
    }

    [Fact]
    public void InputPastFortyCharactersIsCutWithTheMessage()
    {
        string output = Play("chat40", "click " + City + "open; wait 1; type " + Chat + "input/inputtext " + new string('x', 41) + "; dump " + Chat + "input; dump UIRoot/HIGH/SystemMessagePanel/system");
        Assert.Contains("inputtext [InputField \"" + new string('x', 40) + "\"]", output);
        Assert.Contains("[Text \"Too many characters\"]", output);
    }

    [Fact]
    public void MutedPlayerIsRefusedWithTheEndTime()
    {
        string output = Play("chatmute", "key Return; frames 2; type " + Gm + "input silent 60; key Return; wait 1; click " + Gm + "close; click " + City + "open; wait 1; type "
            + Chat + "input/inputtext quiet please; click " + Chat + "input/send; wait 1; dump " + Chat + "chat/list; dump UIRoot/HIGH/SystemMessagePanel/system");
        Assert.Matches("\\[Text \"You are muted until \\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d\"\\]", output);
        Assert.DoesNotContain("quiet please", output.Substring(output.IndexOf("> dump")));
    }
}

/// <summary>Special codes in chat text (no server needed).</summary>
public class ChatFormatTests
{
    [Fact]
    public void PositionCodeBecomesALinkToTheScenePlace()
    {
        ChatModuleManager chat = new GameObject("chat").AddComponent<ChatModuleManager>();
        Assert.Equal("go <href color=7FFF00FF content=10,1001_0_1_2_3><color=#7FFF00>(1,3)</color></href>!", chat.FormatSpecial("go ¥psi_1001_0_1_2_3¥!"));
    }
}
