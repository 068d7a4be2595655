using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The player's model against the server stand-in, on a narrow screen; a cutscene in this process.</summary>
public class ModelTests : IClassFixture<ServerFixture>
{
    [Fact]
    public void TheBagShowsThePlayersModelRenderedIntoItsTextureAndTheUIRootFitsTheScreen()
    {
        const string Create = "UIRoot/NORMAL/CreateRolePanel/";
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"renderer\"}");
        // "screen" sets the window size before the game starts; "frames 5" lets the bag's model
        // render before the full dump.
        string output = GameProcess.Play("screen 1024 768; wait 2; type " + Create + "inputRoleName renderer; click " + Create + "girl; click "
            + Create + "enterGame; wait 1; click UIRoot/NORMAL/HobbyPanel/bag; frames 5; dump", dir).Replace("\r", "");
        // The bag's model image names the render texture; the same name must appear on the model
        // and its camera.
        string render = Regex.Match(output, @"\n      model \[RawImage (render_\d+)\]").Groups[1].Value;
        // The lazy "(.*\n)*?" skips the lines between the camera and the avatar part of the model
        // tree.
        Assert.Matches(@"\n  ClientModel " + render + @"\n    zhanshi_003\(Clone\)\n      CameraRoot\n        Camera \[Camera fov 60 size 5 into " + render + @"\]\n(.*\n)*?    0 - -\d+\n      avatar\n        role_1\n", output);
        Assert.Contains("\nUIRoot [CanvasScaler MatchWidthOrHeight 0]\n  _UICamera [Camera fov 75 size 6.667]\n", output);
    }

    /// <summary>A cutscene stays shown, its panels hidden, until Stop; then it goes and they come back.</summary>
    [Fact]
    public void ACutsceneShowsUntilItIsStopped()
    {
        EngineHost.Reset();
        // An open panel that the cutscene must hide and then show again.
        GameObject panel = PanelManager.OpenPanel("JoinRoomPanel").gameObject;
        string root = Resources.root;
        // A temporary resource root holding only a minimal Intro prefab lets Play load it.
        Resources.root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(Resources.root, "cutscenes", "intro"));
        File.WriteAllText(Path.Combine(Resources.root, "cutscenes", "intro", "Intro.prefab.json"), "{\"name\": \"Intro\"}");
        try
        {
            CutsceneManager.CreateInstance();
            CutsceneManager.Play("Intro");
            // The cutscene's changes show only after a frame, here and after Stop.
            EngineHost.Step();
            Assert.True(CutsceneManager.IsPlaying);
            Assert.NotNull(GameObject.Find("Intro(Clone)"));
            Assert.False(panel.activeSelf);
            CutsceneManager.Stop();
            EngineHost.Step();
            Assert.False(CutsceneManager.IsPlaying);
            Assert.Null(GameObject.Find("Intro(Clone)"));
            Assert.True(panel.activeSelf);
        }
        finally
        {
            // Restoring the root lets later tests load the real resources.
            Resources.root = root;
        }
    }
}
