using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as a player starts it: stubs/Player fed with commands, each run in its own persistent
/// folder, and the server stand-in as its own process.
/// </summary>
static class GameProcess
{
    public static readonly string Root = FindRoot();

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "README.md")) || !Directory.Exists(Path.Combine(dir, "stubs")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>This run's server list: the server stand-in on a port of its own, so that no other server answers.</summary>
    static readonly string ServerList = WriteServerList();

    static string WriteServerList()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string file = Path.Combine(Path.GetTempPath(), "game-test-server-list-" + port + ".json");
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "server_list.json")).Replace("\"9001\"", "\"" + port + "\""));
        return file;
    }

    /// <summary>A new persistent folder holding this run's server list, as the updater leaves it after a first start.</summary>
    public static string NewPersistentFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.Copy(ServerList, Path.Combine(dir, "server_list.json"));
        return dir;
    }

    internal static Process Start(string dll, string persistent, string args = "")
    {
        var info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = Path.GetDirectoryName(dll),
            StandardOutputEncoding = Encoding.UTF8,
        };
        if (persistent != null)
            info.Environment["GAME_PERSISTENT_PATH"] = persistent;
        return Process.Start(info);
    }

    /// <summary>Plays the commands (one a line) from the start and returns all the Player printed.</summary>
    public static string Play(string commands, string persistent = null)
    {
        using (Process p = Start(Path.Combine(AppContext.BaseDirectory, "Player.dll"), persistent ?? NewPersistentFolder()))
        {
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000), "the Player did not end");
            return output + err.Result;
        }
    }

    /// <summary>Starts the server stand-in and waits until it listens.</summary>
    public static Process StartServer()
    {
        string dll = Path.Combine(Root, "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
        Process p = Start(dll, null, "\"" + ServerList + "\"");
        string line = p.StandardOutput.ReadLine();
        Assert.StartsWith("GameServer listening", line);
        p.StandardOutput.ReadToEndAsync();
        p.StandardError.ReadToEndAsync();
        return p;
    }
}

/// <summary>The server stand-in for the tests of one class; ended after them.</summary>
public sealed class ServerFixture : IDisposable
{
    readonly Process m_server = GameProcess.StartServer();
    public void Dispose()
    {
        m_server.Kill();
        m_server.Dispose();
    }
}
