/*
 * Checks how the UI fits the screen shape. The first test runs the game at two resolutions and
 * reads the scaler value on the UpdaterPanels canvas. The second test checks, in-process, that
 * UIModelScale shrinks a model's hierarchy on a 4:3 screen, and it restores the resolution
 * afterwards.
 */
using UnityEngine;
using Xunit;

public class ScreenFitTests
{
    [Fact]
    public void TheFirstCanvasFitsItsScalerToANarrowAndAWideScreen()
    {
        // A 1024x768 screen (about 1.33 wide) dumps 0, and a 2436x1125 screen (about 2.17 wide)
        // dumps 1.
        Assert.Matches(@"UpdaterPanels.*\[CanvasScaler Expand 0\]", GameProcess.Play("screen 1024 768; frames 2; dump"));
        Assert.Matches(@"UpdaterPanels.*\[CanvasScaler Expand 1\]", GameProcess.Play("screen 2436 1125; frames 2; dump"));
    }

    /// <summary>On a 4:3 screen a UI model and every level below it are shown at 0.75 of their size.</summary>
    [Fact]
    public void AUIModelShrinksEachLevelBelowItOnceOnANarrowScreen()
    {
        EngineHost.Reset();
        int width = Screen.width, height = Screen.height;
        Screen.SetResolution(1024, 768, true);
        try
        {
            var model = new GameObject("model");
            var child = new GameObject("child");
            var grandchild = new GameObject("grandchild");
            child.transform.SetParent(model.transform);
            grandchild.transform.SetParent(child.transform);
            model.AddComponent<UIModelScale>();
            EngineHost.Step();
            // Both read 0.75, so the factor applies once down the chain; compounding would give
            // 0.75 × 0.75 = 0.5625 at the grandchild.
            Assert.Equal(0.75f, child.transform.lossyScale.x, 3);
            Assert.Equal(0.75f, grandchild.transform.lossyScale.x, 3);
        }
        finally
        {
            Screen.SetResolution(width, height, true);
        }
    }
}
