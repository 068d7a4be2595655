// Stand-in for the game server, the rooms' and matches' part: rooms with a code (create, join, kick, quit, start), the world match queue, and the match scene (scene_list_cfg 1002) with its role state record, stage tips, death and revive, rewards and result.
using System;
using System.Collections.Generic;
using System.Threading;

partial class Session
{
    const int MatchSceneID = 1002;
    const int RoomSize = 4;
    const int WorldMatchSize = 4;
    const int WorldMatchSeconds = 6;
    const int MatchSeconds = 90;
    const int FinishSeconds = 6;
    const int ReviveSeconds = 3;
    const int MatchHP = 3;
    const string MatchReward = "21901001,2;21001001,1;";

    /// <summary>A room: its code and members, the leader first.</summary>
    class Room
    {
        public long Id;
        public List<Session> Members = new List<Session>();
    }

    /// <summary>A match: its players, their RoleStateRec rows (rguid, name, state, hp) and its clock.</summary>
    class Match
    {
        public List<Session> Players;
        public List<object[]> Rows = new List<object[]>();
        public DateTime Start = DateTime.UtcNow;
        public Timer Finish;
    }

    static readonly List<Room> s_rooms = new List<Room>();
    static readonly List<Session> s_worldQueue = new List<Session>();
    static long s_lastRoomID = 1000;
    static DateTime s_worldMatchEnd;
    static Timer s_worldMatchTimer;

    Room m_room;
    Match m_match;
    Timer m_revive;

    long RGuid { get { return (long)m_role.Props["RGuid"]; } }

    /// <summary>Runs a timer's work under the same lock as the clients' messages (a client gone meanwhile is only logged); the caller keeps the timer.</summary>
    static Timer After(int seconds, Action action)
    {
        return new Timer(state =>
        {
            lock (s_accounts)
            {
                try { action(); }
                catch (Exception e) { Console.WriteLine(e.Message); }
            }
        }, null, seconds * 1000, Timeout.Infinite);
    }

    /// <summary>Room id, then guid, name, role key, level and post (1 leader) per member.</summary>
    object[] RoomInfo(Room room)
    {
        List<object> values = new List<object> { room.Id };
        foreach (Session member in room.Members)
        {
            values.AddRange(new object[] { member.RGuid, member.m_role.Name, member.m_role.Props["RoleKey"], member.m_role.Props["Level"], member == room.Members[0] ? 1 : 0 });
        }
        return values.ToArray();
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CREATE_ROOM)]
    void OnCreateRoom(List<object> args)
    {
        LeaveRoom();
        m_room = new Room { Id = ++s_lastRoomID };
        m_room.Members.Add(this);
        s_rooms.Add(m_room);
        Console.WriteLine("{0} creates room {1}", m_role.Name, m_room.Id);
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CREATE_ROOM_RESULT, RoomInfo(m_room));
    }

    /// <summary>[room code]: an unknown code or a full room is not answered.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_ROOM)]
    void OnJoinRoom(List<object> args)
    {
        Room room = s_rooms.Find(r => r.Id == GameConvert.LongConvert(args[1]));
        if (room == null || room == m_room || room.Members.Count >= RoomSize)
        {
            Console.WriteLine("{0}: no room {1} to join", m_role.Name, args[1]);
            return;
        }
        LeaveRoom();
        m_room = room;
        room.Members.Add(this);
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_JOIN_ROOM_RESULT, RoomInfo(room));
        TellRoom();
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REFRESH_ROLEINFO)]
    void OnRefreshRoleInfo(List<object> args)
    {
        if (m_room != null)
        {
            SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REFRESH_ROOM_RESULT, RoomInfo(m_room));
        }
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUIT_ROOM)]
    void OnQuitRoom(List<object> args)
    {
        LeaveRoom();
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_QUIT_ROOM_RESULT);
    }

    /// <summary>[member guid]: the leader puts a member out of the room.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_KICK_MEMBER)]
    void OnKickMember(List<object> args)
    {
        Session member = m_room == null || m_room.Members[0] != this ? null : m_room.Members.Find(s => s != this && s.RGuid == GameConvert.LongConvert(args[1]));
        if (member != null)
        {
            member.OnQuitRoom(args);
        }
    }

    /// <summary>The leader starts: the room closes on every member and they enter one match.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ROOM_START)]
    void OnRoomStart(List<object> args)
    {
        if (m_room == null || m_room.Members[0] != this)
        {
            return;
        }
        List<Session> players = m_room.Members;
        s_rooms.Remove(m_room);
        foreach (Session player in players)
        {
            player.m_room = null;
            player.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_QUIT_ROOM_RESULT);
        }
        StartMatch(players);
    }

    /// <summary>Out of the room; the others are told to refresh, the next member leads.</summary>
    void LeaveRoom()
    {
        if (m_room == null)
        {
            return;
        }
        Room room = m_room;
        m_room = null;
        room.Members.Remove(this);
        if (room.Members.Count == 0)
        {
            s_rooms.Remove(room);
        }
        TellRoom(room);
    }

    void TellRoom(Room room = null)
    {
        foreach (Session member in (room ?? m_room).Members)
        {
            if (member != this)
            {
                member.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REFRESH_ROOM_INFO);
            }
        }
    }

    /// <summary>Joins the world queue: the match starts when it is full or when its countdown ends.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_WORLD)]
    void OnJoinWorld(List<object> args)
    {
        if (s_worldQueue.Contains(this) || m_match != null)
        {
            return;
        }
        LeaveRoom();
        if (s_worldQueue.Count == 0)
        {
            s_worldMatchEnd = DateTime.UtcNow.AddSeconds(WorldMatchSeconds);
            s_worldMatchTimer = After(WorldMatchSeconds, StartWorldMatch);
        }
        s_worldQueue.Add(this);
        int left = (int)Math.Ceiling((s_worldMatchEnd - DateTime.UtcNow).TotalSeconds);
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_BEGIN, s_worldQueue.Count, WorldMatchSize, left);
        foreach (Session other in s_worldQueue)
        {
            if (other != this)
            {
                other.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_REFRESH, s_worldQueue.Count, WorldMatchSize);
                other.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_TIME, left);
            }
        }
        if (s_worldQueue.Count == WorldMatchSize)
        {
            StartWorldMatch();
        }
    }

    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUIT_WORLD)]
    void OnQuitWorld(List<object> args)
    {
        if (!s_worldQueue.Remove(this))
        {
            return;
        }
        if (s_worldQueue.Count == 0)
        {
            s_worldMatchTimer.Dispose();
        }
        foreach (Session other in s_worldQueue)
        {
            other.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_REFRESH, s_worldQueue.Count, WorldMatchSize);
        }
    }

    static void StartWorldMatch()
    {
        s_worldMatchTimer.Dispose();
        if (s_worldQueue.Count > 0)
        {
            List<Session> players = new List<Session>(s_worldQueue);
            s_worldQueue.Clear();
            StartMatch(players);
        }
    }

    /// <summary>Each player enters the match scene with the others; the stage starts, and they reach the goal after FinishSeconds.</summary>
    static void StartMatch(List<Session> players)
    {
        Match match = new Match { Players = players };
        long end = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + MatchSeconds * 1000L;
        foreach (Session player in players)
        {
            player.m_match = match;
            player.m_role.Props["HP"] = MatchHP;
            player.m_role.Props["MaxHP"] = MatchHP;
            player.m_role.Props["Dead"] = (byte)0;
            match.Rows.Add(new object[] { player.RGuid, player.m_role.Name, 0, MatchHP });
        }
        Console.WriteLine("match of {0} starts", string.Join(", ", players.ConvertAll(p => p.m_role.Name)));
        foreach (Session player in players)
        {
            player.EnterMatch(end);
        }
        match.Finish = After(FinishSeconds, () => FinishMatch(match));
    }

    /// <summary>The scene with its end time and role record, the other players, then the main player (the client enters with it).</summary>
    void EnterMatch(long end)
    {
        NetSender scene = Begin(ProtocolCode.L2C_ENTER_SCENE);
        scene.WriteInt64(RGuid);
        scene.WriteInt32(MatchSceneID);
        WriteProps(scene, new Dictionary<string, object> { { "EndCloneTime", end } });
        Send(scene);
        int record = Array.IndexOf(RecordNames, "RoleStateRec");
        NetSender add = Begin(ProtocolCode.L2C_RECORD_ADD_ROW);
        add.WriteInt64(0);
        add.WriteInt16((short)record);
        add.WriteInt16(-1);
        add.WriteInt16((short)m_match.Rows.Count);
        foreach (object[] row in m_match.Rows)
        {
            for (int c = 0; c < row.Length; c++)
            {
                add.WriteData(RecordColumns[record][c], row[c]);
            }
        }
        Send(add);
        List<Session> players = m_match.Players.FindAll(p => p != this);
        players.Add(this);
        foreach (Session player in players)
        {
            NetSender obj = Begin(ProtocolCode.L2C_ADD_SCENE_OBJECT);
            obj.WriteInt64(player.RGuid);
            obj.WriteInt32(0);
            WriteProps(obj, player.m_role.Props);
            Send(obj);
        }
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_TIPS, (int)SceneTips.SceneTips_Prepare);
    }

    /// <summary>Everyone still in reaches the goal: the goal tip with the time (first, the client's spectating list comes from it), state 3 (finished, 2 out for the dead, whose revive is cancelled), the rewards (into the bag) and the result (a failure for the dead).</summary>
    static void FinishMatch(Match match)
    {
        match.Finish.Dispose();
        int used = (int)(DateTime.UtcNow - match.Start).TotalSeconds;
        Session[] players = match.Players.ToArray();
        foreach (Session player in players)
        {
            player.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_TIPS, (int)SceneTips.SceneTips_In, used);
        }
        foreach (Session player in players)
        {
            if (player.m_revive != null)
            {
                player.m_revive.Dispose();
            }
            SetMatchState(match, player, 2, (byte)player.m_role.Props["Dead"] != 0 ? 2 : 3);
        }
        foreach (Session player in players)
        {
            bool dead = (byte)player.m_role.Props["Dead"] != 0;
            if (!dead)
            {
                player.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GET_ITEM, MatchReward);
                foreach (string item in MatchReward.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    player.AddToolItem(int.Parse(item.Split(',')[0]));
                }
            }
            player.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_RESULT,
                (int)(dead ? SceneResult.SceneResult_Failure : SceneResult.SceneResult_Success), MatchSceneID, used, dead ? 0 : 3, 10);
        }
    }

    /// <summary>Sets a player's RoleStateRec column for every player of the match.</summary>
    static void SetMatchState(Match match, Session player, int column, int value)
    {
        int row = match.Rows.FindIndex(r => (long)r[0] == player.RGuid);
        match.Rows[row][column] = value;
        foreach (Session other in match.Players)
        {
            NetSender set = Begin(ProtocolCode.L2C_RECORD_SET_VALUE);
            set.WriteInt64(0);
            set.WriteInt16((short)Array.IndexOf(RecordNames, "RoleStateRec"));
            set.WriteInt16((short)row);
            set.WriteInt16((short)column);
            set.WriteData(SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, value);
            other.Send(set);
        }
    }

    /// <summary>Sets a player's property for every player of the match.</summary>
    static void SetMatchProp(Match match, Session player, string name, object value)
    {
        player.m_role.Props[name] = value;
        foreach (Session other in match.Players)
        {
            NetSender set = Begin(ProtocolCode.L2C_SET_OBJECT_PROPERTY);
            set.WriteInt64(player.RGuid);
            other.WriteProps(set, new Dictionary<string, object> { { name, value } });
            other.Send(set);
        }
    }

    /// <summary>A fall: one heart less, dead (state 1, reviving) and back alive after ReviveSeconds at the match's start point (0, 0, 0), where the players enter.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_PLAYER_FALL_DEAD)]
    void OnPlayerFallDead(List<object> args)
    {
        Match match = m_match;
        if (match == null || (byte)m_role.Props["Dead"] != 0)
        {
            return;
        }
        int hp = Math.Max(0, (int)m_role.Props["HP"] - 1);
        SetMatchProp(match, this, "HP", hp);
        SetMatchState(match, this, 3, hp);
        SetMatchProp(match, this, "Dead", (byte)1);
        SetMatchState(match, this, 2, 1);
        m_revive = After(ReviveSeconds, () =>
        {
            if (m_match == match && match.Players.Contains(this))
            {
                foreach (Session other in match.Players)
                {
                    other.SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_RELOCATE, RGuid, (byte)1, 0f, 0f, 0f);
                }
                SetMatchProp(match, this, "Dead", (byte)0);
                SetMatchState(match, this, 2, 0);
            }
        });
    }

    /// <summary>Back to the lobby after the result.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LEAVE_CLONE_SCENE)]
    void OnLeaveCloneScene(List<object> args)
    {
        if (m_match != null)
        {
            LeaveRoomAndMatch();
            EnterLobby();
        }
    }

    /// <summary>Out of the room, the world queue and the match (on leaving or when the client goes).</summary>
    void LeaveRoomAndMatch()
    {
        LeaveRoom();
        OnQuitWorld(null);
        if (m_match != null)
        {
            m_match.Players.Remove(this);
            m_match = null;
        }
    }
}
