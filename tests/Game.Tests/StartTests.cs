using Xunit;

public class StartTests
{
    [Fact]
    public void UpdaterShowsItsMessageThenHidesAndStartsTheLauncher()
    {
        string output = GameProcess.Play("frames 120; dump");
        Assert.Contains("UpdaterPanels (inactive)", output);
        Assert.Contains("[Text \"Checking local files...\"]", output);
        Assert.Matches(@"\nGameLauncher\r?\n", output);
    }
}
