using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The hot update from the sample remote files on this machine (file:// addresses set in the saved client config).</summary>
public class UpdateTests
{
    static string Remote(string file)
    {
        return "file://" + Path.Combine(GameProcess.Root, "tests", "data", "update", file);
    }

    static string UpdatingFolder(string patchUrl)
    {
        string dir = GameProcess.NewPersistentFolder();
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"use_update\": \"true\", \"client_config_url\": \"" + Remote("clientConfig.json")
            + "\", \"server_list_url\": \"" + Remote("server_list.json") + "\", \"patch_url\": \"" + patchUrl + "\"}");
        return dir;
    }

    [Fact]
    public void UpdateAsksDownloadsUnzipsAndStarts()
    {
        string dir = UpdatingFolder(Remote("patches"));
        string output = GameProcess.Play("wait 2; dump UpdaterPanels/MsgBox; click UpdaterPanels/MsgBox/SureButton; wait 3; dump", dir);
        Assert.Contains("Text [Text \"An update of", output);
        Assert.Contains("UpdaterPanels (inactive)", output);
        Assert.Matches(@"\nGameLauncher\r?\n", output);
        Assert.True(File.Exists(Path.Combine(dir, "patch", "patch.txt")));
        Assert.Contains("\"patch_version\": \"1\"", File.ReadAllText(Path.Combine(dir, "clientConfig.json")).Replace(":\"", ": \""));
    }

    [Fact]
    public void MissingPatchShowsTheErrorBox()
    {
        string output = GameProcess.Play("wait 2; dump UpdaterPanels/ErrorBox", UpdatingFolder(Remote("nowhere")));
        Assert.Contains("[Text \"download patches.xml failed", output);
    }

    /// <summary>A remote config that is no JSON leaves the saved one as it was; a newer app whose apk list is missing shows the error.</summary>
    [Fact]
    public void ABadRemoteConfigOrAMissingApkListShowsTheErrorBox()
    {
        string dir = GameProcess.NewPersistentFolder();
        string saved = "{\"use_update\": \"true\", \"client_config_url\": \"" + Remote("patches/Patches.xml") + "\"}";
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), saved);
        Assert.Contains("[Text \"load remote clientConfig.json failed", GameProcess.Play("wait 2; dump UpdaterPanels/ErrorBox", dir));
        Assert.Equal(saved, File.ReadAllText(Path.Combine(dir, "clientConfig.json")));
        File.WriteAllText(Path.Combine(dir, "remote.json"), "{\"app_version\": \"2.0.0\"}");
        File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"use_update\": \"true\", \"client_config_url\": \"file://" + Path.Combine(dir, "remote.json")
            + "\", \"apk_url\": \"" + Remote("nowhere.xml") + "\"}");
        Assert.Contains("[Text \"download apk list failed", GameProcess.Play("wait 2; dump UpdaterPanels/ErrorBox", dir));
    }

    /// <summary>
    /// The version check: the manager, made as GameLauncher makes it, compares the local version with the
    /// remote file in the persistent folder, part by part; an equal one leaves the client as is, a newer one
    /// opens UpdataClientPanel (no view) and marks the client for update.
    /// </summary>
    [Fact]
    public void ANewerRemoteVersionOpensTheClientUpdate()
    {
        var log = new StringBuilder();
        Debug.logged = (type, text) => log.AppendLine(text);
        try
        {
            Application.dataPath = GameProcess.NewPersistentFolder();
            Application.persistentDataPath = GameProcess.NewPersistentFolder();
            Directory.CreateDirectory(Application.streamingAssetsPath);
            foreach (string[] local in new[] { new[] { "1.1", "1.1" }, new[] { "1.0", "1.1" }, new[] { "1.9", "1.10" } })
            {
                EngineHost.Reset();
                HTTPDownloadManager.isUpdataClinet = false;
                File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "ClientVersions.json"), "[{\"channel\":\"0\",\"versions\":\"" + local[0] + "\"}]");
                File.WriteAllText(Path.Combine(Application.persistentDataPath, "ClientVersions.json"), "[{\"channel\":\"0\",\"versions\":\"" + local[1] + "\"}]");
                HTTPDownloadManager.CreateInstance();
                Assert.Equal(local[0] != "1.1", HTTPDownloadManager.isUpdataClinet);
                Assert.Equal(local[0] != "1.1", log.ToString().Contains("Panel view UI/UpdataClientPanel is missing"));
            }
            // The check saves the remote file for the next start.
            File.Delete(Path.Combine(Application.persistentDataPath, "ClientVersions.json"));
            GameInfoManager.LoadClientConfigLocal("{\"client_versions_url\": \"" + Remote("ClientVersions.json") + "\"}");
            EngineHost.Reset();
            HTTPDownloadManager.CreateInstance();
            InGame.StepUntil(() => File.Exists(Path.Combine(Application.persistentDataPath, "ClientVersions.json")));
        }
        finally
        {
            GameInfoManager.Init();
            Debug.logged = null;
            EngineHost.Reset();
            Application.dataPath = null;
            Application.persistentDataPath = null;
        }
    }
}
