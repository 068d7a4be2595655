using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>J27 against the server stand-in, on a narrow screen.</summary>
public class ModelTests : IClassFixture<ServerFixture>
{
    [Fact]
    public void TheBagShowsThePlayersModelRenderedIntoItsTextureAndTheUIRootFitsTheScreen()
    {
        const string Create = "UIRoot/NORMAL/CreateRolePanel/";
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"j27\"}");
        string output = GameProcess.Play("screen 1024 768; wait 2; type " + Create + "inputRoleName j27; click " + Create + "girl; click "
            + Create + "enterGame; wait 1; click UIRoot/NORMAL/HobbyPanel/bag; frames 5; dump", dir).Replace("\r", "");
        string render = Regex.Match(output, @"\n      model \[RawImage (render_\d+)\]").Groups[1].Value;
        Assert.Matches(@"\n  ClientModel " + render + @"\n    zhanshi_003\(Clone\)\n      CameraRoot\n        Camera \[Camera fov 60 size 5 into " + render + @"\]\n(.*\n)*?    0 - -\d+\n      avatar\n        role_1\n", output);
        Assert.Contains("\nUIRoot [CanvasScaler MatchWidthOrHeight 0]\n  _UICamera [Camera fov 75 size 3.75]\n", output);
    }
}
