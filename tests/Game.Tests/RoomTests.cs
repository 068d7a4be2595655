using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A Player run command by command, for the tests where several clients and the server's clock
/// take turns: each new role of its own account starts in the lobby.
/// </summary>
sealed class LivePlayer : IDisposable
{
    /// <summary>
    /// Prefix of the UI paths these tests click and dump.
    /// </summary>
    public const string Normal = "UIRoot/NORMAL/";
    /// <summary>
    /// Owned by this object: its stdin takes commands, its stdout is read line by line by Run, and
    /// Dispose ends it.
    /// </summary>
    readonly Process m_process;

    public LivePlayer(string account)
    {
        // Each player gets its own persistent folder holding this run's server list, so nothing
        // one Player saves is seen by another; clientConfig.json names the account this Player
        // logs in with.
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + account + "\"}");
        m_process = GameProcess.Start(Path.Combine(AppContext.BaseDirectory, "Player.dll"), dir);
        // Standard error is drained in the background so its pipe cannot fill and stall the
        // Player; only standard output is read by Run.
        m_process.StandardError.ReadToEndAsync();
        const string create = Normal + "CreateRolePanel/";
        // Role creation: wait 2 gives the game time to show CreateRolePanel, then the role is
        // named after the account, the girl model is chosen and the game entered; wait 1 lets the
        // role reach the lobby before the constructor returns.
        Run("wait 2; type " + create + "inputRoleName " + account + "; click " + create + "girl; click " + create + "enterGame; wait 1");
    }

    /// <summary>Runs the commands and returns what they printed, without their echo.</summary>
    public string Run(string commands)
    {
        // Each "; " becomes a line, and a trailing "frames 0" serves as an end marker, since the
        // Player echoes each command as "> command". For example "wait 0.5; dump X" is sent as
        // wait 0.5, dump X, frames 0.
        m_process.StandardInput.Write(commands.Replace("; ", "\n") + "\nframes 0\n");
        // Flushing without closing keeps stdin open for later batches.
        m_process.StandardInput.Flush();
        var output = new StringBuilder();
        string line;
        // Reading stops at the marker's echo, or at end of stream if the Player exits; other
        // echoed lines are dropped, so only printed output such as dumps is returned.
        while ((line = m_process.StandardOutput.ReadLine()) != null && line != "> frames 0")
            if (!line.StartsWith("> "))
                output.Append(line).Append('\n');
        return output.ToString();
    }

    /// <summary>Runs frames until the dump of path holds text (the server's clock runs apart from the game's).</summary>
    public string WaitFor(string path, string text, bool present = true, int seconds = 30)
    {
        var clock = Stopwatch.StartNew();
        string dump;
        // Each poll runs 0.2 s of game frames and dumps path again; with present false it waits
        // until text is gone. A timeout fails the assert with the last dump, and the dump that
        // matched is returned.
        while ((dump = Run("wait 0.2; dump " + path)).Contains(text) != present)
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "no \"" + text + "\" in:\n" + dump);
        return dump;
    }

    public void Dispose()
    {
        // quit asks the Player to end itself; the wait for it is bounded at 10 s before the handle
        // is disposed.
        m_process.StandardInput.Write("quit\n");
        m_process.StandardInput.Close();
        m_process.WaitForExit(10000);
        m_process.Dispose();
    }
}

/// <summary>Rooms: create, join by code, kick, quit.</summary>
public class RoomTests : IClassFixture<ServerFixture>
{
    const string Team = LivePlayer.Normal + "TeamPanel/";
    /// <summary>
    /// Keypad buttons are named key followed by their digit, so Type appends each character of the
    /// code to this path.
    /// </summary>
    const string Keys = LivePlayer.Normal + "JoinRoomPanel/keys/key";

    /// <summary>
    /// Builds the commands that type code on JoinRoomPanel's keypad and confirm: "12" gives click
    /// …key1; click …key2; click …JoinRoomPanel/sure; wait 0.5. It ends without "; ", so callers
    /// add one before more commands, and it does not open the panel: callers click joinbtn first.
    /// </summary>
    internal static string Type(string code)
    {
        string commands = "";
        foreach (char digit in code)
            commands += "click " + Keys + digit + "; ";
        return commands + "click " + LivePlayer.Normal + "JoinRoomPanel/sure; wait 0.5";
    }

    [Fact]
    public void CreatedRoomIsJoinedByItsCodeAndTheLeaderKicksThenQuits()
    {
        using (var leader = new LivePlayer("roomlead"))
        using (var member = new LivePlayer("roomjoin"))
        {
            // The leader creates a room, and the room code is taken from the digits of the roomid
            // label in the TeamPanel dump.
            string room = leader.Run("click " + LivePlayer.Normal + "HobbyPanel/creatbtn; wait 0.5; dump " + Team);
            string code = Regex.Match(room, "roomid \\[Text \"(\\d+)\"\\]").Groups[1].Value;
            // In the leader's own slot the kick button is inactive and the leader mark is shown.
            Assert.Contains("slot1\n      icon [Image role_1]\n      level [Text \"Lv.1\"]\n      name [Text \"roomlead\"]\n      kickout (inactive)\n      leader\n", room);
            // startbtn directly followed by a line break means it is active for the leader.
            Assert.Contains("startbtn\n", room);

            // An unknown code opens nothing; the keypad takes four digits and steps back one.
            string wrong = member.Run("click " + LivePlayer.Normal + "HobbyPanel/joinbtn; frames 2; " + Type("99991") + "; dump " + LivePlayer.Normal + "JoinRoomPanel/roomname; click "
                + LivePlayer.Normal + "JoinRoomPanel/back; dump " + LivePlayer.Normal + "JoinRoomPanel/roomname; dump " + LivePlayer.Normal);
            Assert.Contains("roomname [Text \"9999\"]", wrong);
            Assert.Contains("roomname [Text \"999\"]", wrong);
            // The whole NORMAL layer is dumped, so this proves no TeamPanel exists at all, not
            // even an inactive one.
            Assert.DoesNotContain("TeamPanel", wrong);

            // Three more backs empty the remaining 999 before the real code is typed; the panel
            // stays open after a wrong code, so no joinbtn click is needed.
            string joined = member.Run("click " + LivePlayer.Normal + "JoinRoomPanel/back; click " + LivePlayer.Normal + "JoinRoomPanel/back; click " + LivePlayer.Normal + "JoinRoomPanel/back; "
                + Type(code) + "; dump " + LivePlayer.Normal);
            Assert.DoesNotContain("JoinRoomPanel", joined);
            Assert.Contains("roomid [Text \"" + code + "\"]", joined);
            // Seen from the member, dumped from NORMAL and so two levels deeper: no kick button is
            // active, the leader mark sits on roomlead and not on the member, and start is
            // inactive.
            Assert.Contains("name [Text \"roomlead\"]\n        kickout (inactive)\n        leader\n", joined);
            Assert.Contains("name [Text \"roomjoin\"]\n        kickout (inactive)\n        leader (inactive)\n", joined);
            Assert.Contains("startbtn (inactive)", joined);

            // The leader's slot2 fills only once the server's refresh reaches it; the leader then
            // sees an active kick button for the member.
            string seen = leader.WaitFor(Team + "roomlist/slot2", "roomjoin");
            Assert.Contains("name [Text \"roomjoin\"]\n  kickout\n  leader (inactive)", seen);

            // A kick empties its slot at once and the next member moves up, before the server's refresh: a second kick takes the member its slot then shows.
            using (var third = new LivePlayer("roomthird"))
            {
                // A third member fills slot3, so that a kick of slot2 has someone to move up.
                third.Run("click " + LivePlayer.Normal + "HobbyPanel/joinbtn; frames 2; " + Type(code));
                leader.WaitFor(Team + "roomlist/slot3", "roomthird");
                Assert.Contains("slot2\n  icon [Image role_1]\n  level [Text \"Lv.1\"]\n  name [Text \"roomthird\"]\n  kickout\n", leader.Run("click " + Team + "roomlist/slot2/kickout; dump " + Team + "roomlist/slot2"));
                leader.Run("click " + Team + "roomlist/slot2/kickout");
                // The second kick hits roomthird, now in slot2; slot2 is then polled until its
                // name is empty.
                leader.WaitFor(Team + "roomlist/slot2", "name [Text \"\"]");
                // Each kicked player's TeamPanel turns inactive on its own screen, seen only after
                // polling.
                Assert.Contains("TeamPanel (inactive)", member.WaitFor(LivePlayer.Normal, "TeamPanel (inactive)"));
                Assert.Contains("TeamPanel (inactive)", third.WaitFor(LivePlayer.Normal, "TeamPanel (inactive)"));
            }

            // After the leader leaves, TeamPanel is inactive and HobbyPanel is active again, with
            // nothing after its name.
            string quit = leader.Run("click " + Team + "exit; wait 0.5; dump " + LivePlayer.Normal);
            Assert.Contains("TeamPanel (inactive)", quit);
            Assert.Contains("HobbyPanel\n", quit);
        }
    }
}

/// <summary>The world match: the count and countdown from the server, cancel, the match.</summary>
public class MatchTests : IClassFixture<ServerFixture>
{
    const string Match = LivePlayer.Normal + "MatchPanel/";

    [Fact]
    public void WorldMatchShowsCountAndCountdownCancelsAndStartsAlone()
    {
        using (var first = new LivePlayer("matchfirst"))
        using (var second = new LivePlayer("matchsecond"))
        {
            // The first player starts a world match: the count shows 1 of 4 and the countdown
            // shows 1 to 5 seconds after the half-second wait.
            string begin = first.Run("click " + LivePlayer.Normal + "HobbyPanel/startbtn; wait 0.5; dump " + Match);
            Assert.Contains("count [Text \"1/4\"]", begin);
            Assert.Matches("time \\[Text \"Matching\\.\\.\\. [1-5]s\"\\]", begin);

            // The second player sees 2/4 at once, but the first sees it only after a refresh, so
            // it is polled.
            Assert.Contains("count [Text \"2/4\"]", second.Run("click " + LivePlayer.Normal + "HobbyPanel/startbtn; wait 0.5; dump " + Match));
            first.WaitFor(Match + "count", "2/4");
            // Closing the panel cancels the second player's match; the first player's count drops
            // back to 1/4 on a later refresh.
            Assert.DoesNotContain("MatchPanel", second.Run("click " + Match + "close; wait 0.5; dump " + LivePlayer.Normal));
            first.WaitFor(Match + "count", "1/4");
            // In the last three seconds the exit goes.
            first.WaitFor(Match, "close (inactive)");

            // Alone, the first is matched when the countdown ends: the match scene leaves the lobby.
            string matched = first.WaitFor(LivePlayer.Normal, "HobbyPanel", false);
            // The first player's match scene holds no MatchPanel, while the second, having
            // cancelled, is still in the lobby.
            Assert.DoesNotContain("MatchPanel", matched);
            Assert.Contains("HobbyPanel", second.Run("wait 0.5; dump " + LivePlayer.Normal));
        }
    }
}

/// <summary>The match HUD: a room of three starts, the HUD and name labels, the stage tips, the rewards, the result and back to the lobby.</summary>
public class HudTests : IClassFixture<ServerFixture>
{
    const string Fight = LivePlayer.Normal + "FightGamePanel/";

    [Fact]
    public void StartedRoomShowsTheHudThenTheResultAndLeavesAfterTwentySeconds()
    {
        // The host is created last, so the using blocks dispose it first; all three join before
        // the start.
        using (var second = new LivePlayer("hudsecond"))
        using (var third = new LivePlayer("hudthird"))
        using (var player = new LivePlayer("hudhost"))
        {
            string code = Regex.Match(player.Run("click " + LivePlayer.Normal + "HobbyPanel/creatbtn; wait 0.5; dump " + LivePlayer.Normal + "TeamPanel/roomid"), "roomid \\[Text \"(\\d+)\"\\]").Groups[1].Value;
            second.Run("click " + LivePlayer.Normal + "HobbyPanel/joinbtn; frames 2; " + RoomTests.Type(code));
            third.Run("click " + LivePlayer.Normal + "HobbyPanel/joinbtn; frames 2; " + RoomTests.Type(code));
            // Start is pressed only once the host's slot3 shows hudthird, so all three are in the
            // room the host sees.
            player.WaitFor(LivePlayer.Normal + "TeamPanel/roomlist/slot3", "hudthird");
            player.Run("click " + LivePlayer.Normal + "TeamPanel/startbtn");
            // The HUD is up once the host's name label appears in its colored LV.1 form.
            string hud = player.WaitFor(LivePlayer.Normal, "LV.1 hudhost</color>");
            Assert.DoesNotContain("TeamPanel", hud);
            Assert.DoesNotContain("HobbyPanel", hud);
            // The clock reads 90 or 89, depending on whether a second passes before the dump.
            Assert.Matches("time \\[Text \"(89|90)\"\\]", hud);
            Assert.Matches("diamond\\s+count \\[Text \"100\"\\]", hud);
            Assert.Matches("skill1\\s+bg \\[Image skill_1\\]\\s+des \\[Text \"Speed up\"\\]\\s+Image \\[Image icon_diamond\\]\\s+Text \\[Text \"10\"\\]", hud);
            Assert.Matches("role\\(Clone\\)\\s+name \\[Text \"hudhost\"\\]\\s+state \\[Text \"存活\"\\]\\s+hp \\[Text \"3\"\\]", hud);
            // Three hearts are clones with their lost mark inactive, and the heartclone template
            // itself stays inactive.
            Assert.Matches("name \\[Text \"<color=#ffffff>LV.1 hudhost</color>\"\\]\\s+heart(\\s+heartclone\\(Clone\\)\\s+lost \\(inactive\\)){3}\\s+heartclone \\(inactive\\)", hud);
            Assert.Contains("timer [Text \"Next stage in", hud);

            // The settle countdown marks the result: the win branch shows 3 experience and the
            // fail branch is inactive.
            string result = player.WaitFor(LivePlayer.Normal + "SettlePanel", "Leaving in");
            Assert.Matches("win\\s+Exp\\s+text \\[Text \"3\"\\]", result);
            Assert.Contains("fail (inactive)", result);
            Assert.Matches("totaltime \\[Text \"Total time \\d+s\"\\]", player.Run("dump " + LivePlayer.Normal + "CarnetTipPanel"));
            // The host's own row has changed from the alive state text to the finished one.
            Assert.Contains("state [Text \"完成\"]", player.Run("dump " + Fight + "horizontal/list"));
            // On the last row's screen the spectated roles finish one after another: every role shows finished.
            third.WaitFor(LivePlayer.Normal + "SettlePanel", "Leaving in");
            // On the third player's screen, no role row keeps the alive state text once its
            // SettlePanel shows.
            Assert.DoesNotContain("存活", third.Run("dump " + Fight + "horizontal/list"));
            // GetItemPanel lists 2 diamonds first, then one item with the item icon.
            Assert.Matches("icon \\[Image icon_diamond\\]\\s+num \\[Text \"2\"\\][\\s\\S]+icon \\[Image icon_item\\]\\s+num \\[Text \"1\"\\]", player.Run("dump " + LivePlayer.Normal + "GetItemPanel"));

            // Once HobbyPanel is back, the settle and fight panels must be gone from NORMAL
            // entirely.
            string lobby = player.WaitFor(LivePlayer.Normal, "HobbyPanel");
            Assert.DoesNotContain("SettlePanel", lobby);
            Assert.DoesNotContain("FightGamePanel", lobby);
        }
    }

    /// <summary>A loss (bool, scene, exp, coin, time) shows its experience and coins each in its own label.</summary>
    [Fact]
    public void LossResultShowsExperienceAndCoinsInTheirLabels()
    {
        // This test runs the game inside the test process rather than in a Player, opening the
        // panel directly with its data and dumping it.
        UnityEngine.EngineHost.Reset();
        QuickVarList data = QuickVarList.Get();
        data.AddBool(false);
        // After the bool false come scene 1002, experience 6, coins 40 and time 10, in that order.
        foreach (int value in new[] { 1002, 6, 40, 10 })
            data.AddInt(value);
        PanelManager.OpenPanel("SettlePanel", UILAYER.NORMAL, data);
        // Exp's text must read 6 directly before Coin's text reads 40, so the two values cannot be
        // swapped.
        Assert.Matches("Exp\\s+text \\[Text \"6\"\\]\\s+Coin\\s+text \\[Text \"40\"\\]", Program.Dump(LivePlayer.Normal + "SettlePanel/fail"));
    }
}
