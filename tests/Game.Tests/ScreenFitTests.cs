using Xunit;

public class ScreenFitTests
{
    [Fact]
    public void TheFirstCanvasFitsItsScalerToANarrowAndAWideScreen()
    {
        Assert.Matches(@"UpdaterPanels.*\[CanvasScaler Expand 0\]", GameProcess.Play("screen 1024 768; frames 2; dump"));
        Assert.Matches(@"UpdaterPanels.*\[CanvasScaler Expand 1\]", GameProcess.Play("screen 2436 1125; frames 2; dump"));
    }
}
