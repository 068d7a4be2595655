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
/// The game in this process, for jobs that need the game's own classes while it runs: the launcher's
/// managers, a connection to the server stand-in (Resources/server_list) and a new role in the lobby.
/// </summary>
static class InGame
{
    static JsonElement Server()
    {
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "server_list.json"))).RootElement[0];
    }

    public static string Host { get { return Server().GetProperty("s_ip").GetString(); } }
    public static int Port { get { return int.Parse(Server().GetProperty("s_port").GetString()); } }

    /// <summary>Frames until the condition holds (the socket thread gets time between them).</summary>
    public static void StepUntil(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            EngineHost.Step();
            Thread.Sleep(3);
        }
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

    /// <summary>The main player's entity in the lobby, with a new role of its own account.</summary>
    public static PlayerEntity Enter(string account)
    {
        NetworkManager.Disconnect();
        EngineHost.Reset();
        var launcher = new GameObject("GameLauncher");
        launcher.AddComponent<GameLauncher>();
        NetworkManager.Connect(Host, Port);
        StepUntil(() => NetworkManager.Connected);
        NetworkManager.SendDefaultLoginRequest(account, "");
        Step(10);
        NetworkManager.userType = NetworkUserType.CreateRole;
        NetworkManager.CreateRole(0, account, 1);
        StepUntil(() => EntityManager.MainPlayer != null && EntityManager.MainPlayer.Ready);
        return (PlayerEntity)EntityManager.MainPlayer;
    }
}

/// <summary>A second player as a bare connection that speaks the game's protocol (no client of its own).</summary>
sealed class BareClient : IDisposable
{
    readonly TcpClient m_tcp = new TcpClient(InGame.Host, InGame.Port);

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
    Process m_server;
    readonly StringBuilder m_log = new StringBuilder();

    public LoggedServer()
    {
        string dll = Path.Combine(GameProcess.Root, "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
        // The port may be another run's for a while (tests of other checkouts on this machine).
        for (int i = 0; ; i++)
        {
            m_server = GameProcess.Start(dll, null);
            string first = m_server.StandardOutput.ReadLine();
            if (first != null && first.StartsWith("GameServer listening"))
                break;
            m_server.Dispose();
            Assert.True(i < 60, "the server stand-in did not start");
            Thread.Sleep(1000);
        }
        new Thread(() =>
        {
            string line;
            while ((line = m_server.StandardOutput.ReadLine()) != null)
                lock (m_log) m_log.AppendLine(line);
        }) { IsBackground = true }.Start();
        m_server.StandardError.ReadToEndAsync();
    }

    public string Log { get { lock (m_log) return m_log.ToString(); } }

    public void Dispose()
    {
        NetworkManager.Disconnect();
        m_server.Kill();
        m_server.Dispose();
    }
}
