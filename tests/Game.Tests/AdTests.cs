using System.Text;
using UnityEngine;
using Xunit;

/// <summary>Ads: the SDK starts with the game, a free gem's video ends in the server's reward; banner and interstitial.</summary>
public class AdTests : IClassFixture<ServerFixture>
{
    [Fact]
    public void FreeGemPlaysAVideoAndTheRewardReachesTheLobby()
    {
        string output = GameProcess.Play(ShopTests.ToLobby + "; click UIRoot/NORMAL/HobbyPanel/buydiamond; wait 1; dump " + ShopTests.Rows
            + "; dump UIRoot/NORMAL/HobbyPanel/diamond; click Gem(Clone); wait 3; dump UIRoot/NORMAL/HobbyPanel/diamond", ShopTests.NewAccount());
        // Each part after a "> dump" also holds all output up to the next dump. So dumps[2] holds
        // the diamond count before the click, plus the showAd log that the click caused.
        string[] dumps = output.Split("> dump");
        Assert.Contains("[UpArpu stand-in] initSDK", dumps[0]);
        Assert.Matches("Gem\\(Clone\\)\\s+Num \\[Text \"\\+10\"\\]\\s+Price \\[Text \"免费\"\\]\\s+Desc \\[Text \"看视频领钻石\"\\]\\s+Icon \\[Image icon_diamond\\]\\s+Flag \\[Image shop_label_purple\\]\\s+Text \\[Text \"Free\"\\]", dumps[1]);
        Assert.Matches("Gem\\(Clone\\) \\(inactive\\)", dumps[1]);
        // The first quoted text in that dump is the diamond count before the video.
        int before = int.Parse(dumps[2].Split('"')[1]);
        Assert.Contains("Panel view UI/LoadAdPanel is missing", output);
        Assert.Contains("[UpArpu stand-in] showAd", dumps[2]);
        Assert.Contains("diamond [Text \"" + (before + 10) + "\"]", dumps[3]);
    }

    /// <summary>Nothing in the lobby shows a banner: ADManager's calls, frame by frame, with the SDK stand-in.</summary>
    [Fact]
    public void BannerAndInterstitialShowAndClose()
    {
        var log = new StringBuilder();
        Debug.logged = (type, text) => log.AppendLine(text);
        try
        {
            // Resetting here and again in finally drops any callbacks still queued by another run,
            // so none reach this log or the next test.
            EngineHost.Reset();
            ADManager.LoadBannerAD();
            EngineHost.Step();
            EngineHost.Step();
            ADManager.CleadBannerAd();
            EngineHost.Step();
            ADManager.LoadInterstitialAD();
            EngineHost.Step();
            EngineHost.Step();
            Assert.Matches("showBannerAd \\S+ at \\(50,50,640x100\\)[\\s\\S]*横幅广告展示中[\\s\\S]*横幅广告被关闭", log.ToString());
            Assert.Matches("Interstitial ad loaded[\\s\\S]*Interstitial ad shown[\\s\\S]*Interstitial ad closed", log.ToString());
        }
        finally
        {
            Debug.logged = null;
            EngineHost.Reset();
        }
    }
}
