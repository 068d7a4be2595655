// Stand-in for the game server's chat: lines go back on their channel to the players who see them, the world's last lines answer the check-chat query, GM commands are logged and answered.
using System;
using System.Collections.Generic;

partial class Session
{
    const int ChatKept = 30;
    const string GmDoneID = "system_92000003";
    static readonly List<Session> s_sessions = new List<Session>();
    static readonly List<object[]> s_worldLines = new List<object[]>();

    /// <summary>
    /// [channel, 0, text, partner for private chat]: the line goes to the speaker and the partner
    /// (private) or to every player in the game, as [channel, speaker, text, time, role key, hat,
    /// level, partner]; scene lines carry only [channel, speaker, text].
    /// </summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHAT)]
    void OnChat(List<object> args)
    {
        int channel = GameConvert.IntConvert(args[1]);
        string text = GameConvert.StringConvert(args[3]);
        string target = args.Count > 4 ? GameConvert.StringConvert(args[4]) : "";
        Console.WriteLine("chat {0} on {1}: {2}", m_role.Name, channel, text);
        object[] line = channel == (int)CHAT_CHANNEL.Scene
            ? new object[] { channel, m_role.Name, text }
            : new object[] { channel, m_role.Name, text, DateTimeOffset.UtcNow.ToUnixTimeSeconds() * 1.0, m_role.Props["RoleKey"], 0, m_role.Props["Level"], target };
        if (channel == (int)CHAT_CHANNEL.World)
        {
            s_worldLines.Add(new object[] { m_role.Name, text, line[3], line[4], 0, line[6] });
            if (s_worldLines.Count > ChatKept)
                s_worldLines.RemoveAt(0);
        }
        foreach (Session s in s_sessions.ToArray())
        {
            if (s.m_role != null && (channel != (int)CHAT_CHANNEL.Secret || s == this || s.m_role.Name == target))
                s.SendChat(line);
        }
    }

    /// <summary>
    /// The world's kept lines, six values each (speaker, text, time, role key, hat, level); other
    /// channels keep nothing.
    /// </summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHECK_CHAT)]
    void OnCheckChat(List<object> args)
    {
        if (GameConvert.IntConvert(args[1]) != (int)CHAT_CHANNEL.World)
            return;
        List<object> values = new List<object>();
        s_worldLines.ForEach(values.AddRange);
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHECK_CHAT_WORLD, values.ToArray());
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GM)]
    void OnGm(List<object> args)
    {
        OnGmCommand(GameConvert.StringConvert(args[1]));
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLIENT_GM)]
    void OnClientGm(List<object> args)
    {
        OnGmCommand(GameConvert.StringConvert(args[1]));
    }

    /// <summary>
    /// Logs the command and answers with a system line and the console's reply [99, "", "succeed"
    /// or "failed"]; "silent N" mutes the player for N seconds (SilentTm, milliseconds since 1970),
    /// other commands are not known.
    /// </summary>
    void OnGmCommand(string command)
    {
        Console.WriteLine("GM {0}: {1}", m_role.Name, command);
        string[] words = command.Split(' ');
        bool known = words[0] == "silent" && words.Length == 2;
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, 99, "", known ? "succeed" : "failed");
        if (known)
        {
            m_role.Props["SilentTm"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + GameConvert.LongConvert(words[1]) * 1000;
            NetSender set = Begin(ProtocolCode.L2C_SET_OBJECT_PROPERTY);
            set.WriteInt64((long)m_role.Props["RGuid"]);
            WriteProps(set, new Dictionary<string, object> { { "SilentTm", m_role.Props["SilentTm"] } });
            Send(set);
        }
        SendChat(new object[] { (int)CHAT_CHANNEL.System, GmDoneID });
    }

    /// <summary>
    /// Sends a chat line; a player who has left is dropped from the list.
    /// </summary>
    void SendChat(object[] line)
    {
        try
        {
            SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, line);
        }
        catch (Exception)
        {
            s_sessions.Remove(this);
        }
    }
}
