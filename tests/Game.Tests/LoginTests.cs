/*
 * Login, role creation, role choice and disconnect checks for the game as a player runs it. Most
 * tests give a persistent folder a saved account, play a Player script through GameProcess and
 * look for text in its `dump` output. NoServerTests feeds bytes straight to the protocol adapter
 * and converts server times without any process. It also covers a login with no server listening,
 * and a server killed while the Player is in the lobby.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>Login, role screens and the lobby against the server stand-in; each test logs in with its own account.</summary>
public class LoginTests : IClassFixture<ServerFixture>
{
    const string Choose = "UIRoot/NORMAL/ChooseRolePanel/";
    const string Create = "UIRoot/NORMAL/CreateRolePanel/";

    /// <summary>A persistent folder whose saved client config logs in as account.</summary>
    static string Account(string account)
    {
        string dir = GameProcess.NewPersistentFolder();
        // The saved account is the one the game logs in with, so each test gets its own role list
        // on the shared server.
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + account + "\"}");
        return dir;
    }

    [Fact]
    public void NewAccountGetsAnEmptyRoleListAndCreatesWithARandomName()
    {
        string output = GameProcess.Play("wait 2; dump UIRoot/NORMAL", Account("newcomer"));
        // With no roles, the create panel opens with a name already filled in, made only of word
        // characters.
        Assert.Matches("CreateRolePanel\\s+inputRoleName \\[InputField \"\\w+\"\\]", output);
    }

    [Fact]
    public void CreatedRoleEntersTheLobbyWithTheServersGoldAndDiamonds()
    {
        string output = GameProcess.Play("wait 2; type " + Create + "inputRoleName Alice; click " + Create + "girl; click " + Create + "enterGame; wait 1; dump UIRoot/NORMAL", Account("creator"));
        Assert.Contains("HobbyPanel", output);
        Assert.Contains("gold [Text \"1000\"]", output);
        Assert.Contains("diamond [Text \"100\"]", output);
    }

    [Fact]
    public void EmptyNameWithOrWithoutASexChosenIsRefused()
    {
        string dir = Account("noname");
        // "type" with nothing after the name empties the field. enterGame is clicked before and
        // after choosing a sex, and both times the game must stay on the create panel.
        string output = GameProcess.Play("wait 2; type " + Create + "inputRoleName ; click " + Create + "enterGame; wait 1; click " + Create + "boy; click " + Create + "enterGame; wait 1; dump UIRoot/NORMAL", dir);
        Assert.Contains("CreateRolePanel", output);
        Assert.DoesNotContain("HobbyPanel", output);
        // Nothing was asked for, so no name is kept.
        string prefs = Path.Combine(dir, "PlayerPrefs.txt");
        // The prefs file may not exist yet, which counts as holding no name.
        Assert.DoesNotContain("RoleName=", File.Exists(prefs) ? File.ReadAllText(prefs) : "");
    }

    [Fact]
    public void ChooseRoleShowsTheRolesDeletesOneAndEnters()
    {
        string dir = Account("chooser");
        // The first run only creates Alice, so the next runs start on the choose panel.
        GameProcess.Play("wait 2; type " + Create + "inputRoleName Alice; click " + Create + "girl; click " + Create + "enterGame; wait 1", dir);
        // Making a second Alice must fail: the dump shows CreateRolePanel still first under
        // NORMAL. Bob is then made in the same run.
        string refused = GameProcess.Play("wait 2; click " + Choose + "role_1; type " + Create + "inputRoleName Alice; click " + Create + "girl; click " + Create + "enterGame; wait 1; dump UIRoot/NORMAL; type " + Create + "inputRoleName Bob; click " + Create + "boy; click " + Create + "enterGame; wait 1", dir);
        // The third run shows the first slot, deletes a role and enters with what is left.
        string output = GameProcess.Play("wait 2; dump " + Choose + "role_1/have; click " + Choose + "delectRole; wait 1; dump " + Choose + "role_1; click " + Choose + "enterGame; wait 1; dump UIRoot/NORMAL", dir);
        Assert.Contains("NORMAL\n  CreateRolePanel", refused.Replace("\r", ""));
        Assert.Contains("rolename [Text \"Bob\"]\n  rolelevel [Text \"Lv.1\"]", output.Replace("\r", ""));
        // After the delete, the first slot's "have" node is inactive.
        Assert.Contains("role_1\n  have (inactive)", output.Replace("\r", ""));
        Assert.Contains("gold [Text \"1000\"]", output);
    }
}

/// <summary>The login and disconnect rules without a server.</summary>
public class NoServerTests
{
    /// <summary>A compressed frame too big to unpack is dropped, and the frame after it arrives whole.</summary>
    [Fact]
    public void AFrameTooBigToUnpackLeavesTheNextFrameWhole()
    {
        string frame = null;
        // The handler keeps the ID and length of each property-table frame that arrives.
        GameEventHandler onTable = (type, args) => frame = ((NetReceiver)args.GetObject(0)).ID + " " + ((NetReceiver)args.GetObject(0)).Length;
        GameEventManager.RegisterEvent(GameEventTypes.EngineDeclarePropertyTable, onTable);
        try
        {
            // The bytes hold two frames fed in one call: a compressed one too big to unpack, then
            // a property-table frame.
            byte[] frames = { 200, 2, 12, 0, 0, 0, 0x28, 0x23, 0, 0, 0, 0xEE, 0xEE, (byte)ProtocolCode.L2C_DECLARE_PROPERTY_TABLE, 0xEE, 0xEE };
            new LSProtocolAdapter().FeedData(frames, frames.Length);
            // Only the second frame may arrive, with its one body byte.
            Assert.Equal((int)ProtocolCode.L2C_DECLARE_PROPERTY_TABLE + " 1", frame);
        }
        finally
        {
            // Unregistering keeps the handler from firing in later tests that raise the same
            // event.
            GameEventManager.UnregisterEvent(GameEventTypes.EngineDeclarePropertyTable, onTable);
        }
    }

    /// <summary>Server time: a given time converts to that time, not to the server's now.</summary>
    [Fact]
    public void AGivenTimeConvertsToThatTime()
    {
        // 86400 and 86400000, a factor of 1000 apart, must give the same DateTime.
        Assert.Equal(ServerTimeManager.ConvertLongToDateTime(86400000), ServerTimeManager.GetCurrDateTime(86400));
    }

    [Fact]
    public void LoginWithoutAServerShowsError52015()
    {
        // No fixture starts a server for this class and tests run one at a time, so nothing
        // listens on the list's port.
        string output = GameProcess.Play("wait 1; dump UIRoot/HIGH");
        Assert.Contains("[Text \"Cannot connect to the server\"]", output);
    }

    [Fact]
    public void LostConnectionInTheLobbyGoesBackToLogin()
    {
        // The Player is started by hand so the server can be killed partway through its script.
        Process server = GameProcess.StartServer();
        using (Process player = GameProcess.Start(Path.Combine(AppContext.BaseDirectory, "Player.dll"), GameProcess.NewPersistentFolder()))
        {
            // Draining stderr keeps a full pipe from blocking the Player.
            player.StandardError.ReadToEndAsync();
            player.StandardInput.Write("wait 2\nclick UIRoot/NORMAL/CreateRolePanel/girl\nclick UIRoot/NORMAL/CreateRolePanel/enterGame\nwait 1\ndump UIRoot/NORMAL\n");
            player.StandardInput.Flush();
            string line;
            // Reads until the lobby's gold shows; a null line means the Player ended first.
            while ((line = player.StandardOutput.ReadLine()) != null && !line.Contains("gold [Text \"1000\"]"))
            {
            }
            Assert.NotNull(line);
            server.Kill();
            // Waiting for the exit and then a short sleep lets the Player notice the closed
            // connection before the next commands.
            server.WaitForExit();
            System.Threading.Thread.Sleep(500);
            player.StandardInput.Write("wait 1\ndump UIRoot\nquit\n");
            player.StandardInput.Close();
            string output = player.StandardOutput.ReadToEnd();
            Assert.DoesNotContain("HobbyPanel", output);
            // The Player must have left the lobby and show the connection error.
            Assert.Contains("[Text \"Cannot connect to the server\"]", output);
        }
    }
}
