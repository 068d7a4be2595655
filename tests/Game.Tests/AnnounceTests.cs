/*
 * Opens the notice panel in-process with a client config whose announce_android_cfg points at a
 * local notice.xml. It then waits for the titles to load and checks the header, the second title
 * and the content shown when that title is clicked.
 */
using UnityEngine;
using Xunit;

/// <summary>The notice board, which no code in src opens, opened by its name in-process.</summary>
public class AnnounceTests
{
    /// <summary>
    /// Transform.Find gives null for a missing path, so the .gameObject access then throws instead
    /// of returning null.
    /// </summary>
    static GameObject Find(string path)
    {
        return GameObject.Find("UIRoot").transform.Find(path).gameObject;
    }

    [Fact]
    public void NoticeBoardReadsTheNoticeXmlFromTheUrlInTheSettings()
    {
        EngineHost.Reset();
        Application.platform = RuntimePlatform.Android;
        try
        {
            GameInfoManager.LoadClientConfigLocal("{\"announce_android_cfg\": \"file://" + System.IO.Path.Combine(GameProcess.Root, "tests", "data", "notice.xml") + "\"}");
            EntityManager.CreateInstance();
            PanelManager.OpenPanel("AnnounceUIPanel");
            Transform titles = Find("NORMAL/AnnounceUIPanel/titles/content").transform;
            // The titles arrive over later frames, so this polls up to 300 frames with 5 ms sleeps
            // until two rows exist. GetChild(1) below throws if they never come.
            for (int i = 0; i < 300 && titles.childCount < 2; i++)
            {
                EngineHost.Step();
                System.Threading.Thread.Sleep(5);
            }
            Assert.Equal("Event", titles.GetChild(1).Find("Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("Version 1.0.1", Find("NORMAL/AnnounceUIPanel/title").GetComponent<UnityEngine.UI.Text>().text);
            titles.GetChild(1).GetComponent<TriggerListener>().OnPointerClick(null);
            Assert.Equal("Double rewards this weekend.", Find("NORMAL/AnnounceUIPanel/content").GetComponent<UnityEngine.UI.Text>().text);
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            EngineHost.Reset();
        }
    }
}
