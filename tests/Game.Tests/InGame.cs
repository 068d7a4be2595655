using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game in this process, for tests that need the game's own classes while it runs (no Player
/// command raises StartSmart or holds the joystick): started once from the first scene, logged in
/// with a new role against the LoggedServer; its tests share it.
/// </summary>
static class InGame
{
    const string Account = "ingame";
    const string Create = "UIRoot/NORMAL/CreateRolePanel/";
    static bool s_started;

    /// <summary>Frames until the condition holds (the socket thread gets time between them).</summary>
    public static void StepUntil(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++)
            Step(1);
        Assert.True(done(), "the game did not get there");
    }

    public static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step();
            Thread.Sleep(3);
        }
    }

    /// <summary>
    /// The game starts once a process: EntityDefaultPropManager's static maps refuse a second start.
    /// Cleared before this start (another test may have started the game) and after these tests.
    /// </summary>
    public static void ClearDefaultProps()
    {
        foreach (string map in new[] { "m_entityTypeMap", "m_propReader", "m_recReader" })
            ((System.Collections.IDictionary)typeof(EntityDefaultPropManager).GetField(map, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
    }

    /// <summary>The main player's entity in the lobby.</summary>
    public static PlayerEntity Lobby()
    {
        if (!s_started)
        {
            s_started = true;
            EngineHost.Reset();
            ClearDefaultProps();
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(LoggedServer.ServerList, Path.Combine(dir, "server_list.json"));
            File.WriteAllText(Path.Combine(dir, "clientConfig.json"), "{\"account\": \"" + Account + "\"}");
            Application.persistentDataPath = dir;
            FirstScene.Build();
            StepUntil(() => GameObject.Find(Create + "enterGame") != null);
            Program.Type(Program.Find(Create + "inputRoleName"), Account);
            Program.Click(Program.Find(Create + "girl"));
            Program.Click(Program.Find(Create + "enterGame"));
        }
        StepUntil(() => EntityManager.MainPlayer != null && EntityManager.MainPlayer.Ready && NetObjectManager.GetCurSceneType() == SceneType.SCENE_LOGIC_TYPE_NORMAL);
        return (PlayerEntity)EntityManager.MainPlayer;
    }
}

/// <summary>The tests of the game in this process, one after another with their server.</summary>
[CollectionDefinition("InGame")]
public class InGameCollection : ICollectionFixture<LoggedServer> { }

/// <summary>A second player as a bare connection that speaks the game's protocol (no client of its own).</summary>
sealed class BareClient : IDisposable
{
    readonly TcpClient m_tcp = new TcpClient(LoggedServer.Host, LoggedServer.Port);

    public BareClient(string account)
    {
        Send(ProtocolCode.C2L_LOGIN, s => { s.WriteString(account); s.WriteString(""); });
        Send(ProtocolCode.C2L_CREATE_ROLE, s => { s.WriteInt32(0); s.WriteString(account); s.WriteInt32(1); });
        Send(ProtocolCode.C2L_CHOOSE_ROLE, s => s.WriteString(account));
    }

    public void Send(ProtocolCode code, Action<NetSender> write)
    {
        var sender = new NetSender();
        sender.WriteByte((byte)code);
        write(sender);
        sender.Transfer();
        m_tcp.GetStream().Write(sender.GetBuffer(), 0, sender.GetBufferLength());
    }

    public void SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM type, params object[] values)
    {
        Send(ProtocolCode.C2L_CUSTOM, s =>
        {
            s.WriteInt16((short)(values.Length + 1));
            s.WriteVar((int)type);
            foreach (object v in values)
                s.WriteVar(v);
        });
    }

    public void Dispose() { m_tcp.Dispose(); }
}

/// <summary>The server stand-in for one test class, with what it prints kept.</summary>
public sealed class LoggedServer : IDisposable
{
    readonly Process m_server;
    readonly Thread m_reader;
    readonly StringBuilder m_log = new StringBuilder();

    /// <summary>A server list on a free port of this machine, for the server and the game.</summary>
    public static string ServerList;
    public static string Host;
    public static int Port;

    public LoggedServer()
    {
        var probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        ServerList = Path.Combine(Path.GetTempPath(), "game-test-server-list-" + Port + ".json");
        string list = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "server_list.json"));
        Host = JsonDocument.Parse(list).RootElement[0].GetProperty("s_ip").GetString();
        File.WriteAllText(ServerList, list.Replace("\"9001\"", "\"" + Port + "\""));
        string dll = Path.Combine(GameProcess.Root, "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
        m_server = GameProcess.Start(dll, null, "\"" + ServerList + "\"");
        Assert.StartsWith("GameServer listening", m_server.StandardOutput.ReadLine());
        m_reader = new Thread(() =>
        {
            string line;
            while ((line = m_server.StandardOutput.ReadLine()) != null)
                lock (m_log) m_log.AppendLine(line);
        }) { IsBackground = true };
        m_reader.Start();
        m_server.StandardError.ReadToEndAsync();
    }

    public string Log { get { lock (m_log) return m_log.ToString(); } }

    public void Dispose()
    {
        NetworkManager.Disconnect();
        EngineHost.Reset();
        InGame.ClearDefaultProps();
        Application.persistentDataPath = null;
        m_server.Kill();
        m_reader.Join(); // the log ends with the process, before its streams are disposed
        m_server.Dispose();
    }
}
