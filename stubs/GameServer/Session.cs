// Stand-in for the game server: one client connection. It answers the login with the property and record tables and the role list, creates, deletes and chooses roles, puts the chosen role's player in the lobby scene with its properties, records and views, and answers custom messages (none before a role is chosen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

partial class Session
{
    const int LobbySceneID = 1001;
    const int SignDays = 7;

    /// <summary>A role with the player's property values, record rows and items.</summary>
    class Role
    {
        public string Name;
        public int Slot;
        public Dictionary<string, object> Props = new Dictionary<string, object>();
        public Dictionary<string, List<object[]>> Records = new Dictionary<string, List<object[]>>();
        public List<object[]> Items = new List<object[]>(s_items);
    }

    static readonly string[] PropNames = { "Name", "Level", "RGuid", "GoldCoin", "Diamonds", "HasBuyIAD", "SilentTm", "RoleKey", "EndCloneTime", "Dead", "HP", "MaxHP", "EquipType", "Photo", "MoveSpeed" };
    static readonly SC_DATA_TYPE_ENUM[] PropTypes =
    {
        SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_QWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD,
        SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_QWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_QWORD, SC_DATA_TYPE_ENUM.SC_TYPE_BYTE, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_FLOAT,
    };
    static readonly string[] RecordNames = { "SignInRec", "RecvLetterRec", "RoleStateRec" };
    static readonly SC_DATA_TYPE_ENUM[][] RecordColumns =
    {
        // day, SignState
        new[] { SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD },
        // id, sender, (3 unused), title, content, has appendix, appendix, OLE date, read flag
        new[] { SC_DATA_TYPE_ENUM.SC_TYPE_QWORD, SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD,
            SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD,
            SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_DOUBLE, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD },
        new[] { SC_DATA_TYPE_ENUM.SC_TYPE_QWORD, SC_DATA_TYPE_ENUM.SC_TYPE_STRING, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD, SC_DATA_TYPE_ENUM.SC_TYPE_DWORD }, // match scene: rguid, name, state, hp
    };
    static readonly Dictionary<string, List<Role>> s_accounts = new Dictionary<string, List<Role>>();
    static long s_lastGuid = 10000;
    static readonly List<RoleKeyCfg> s_roleKeys = ReadTable<RoleKeyCfg>("role_key_cfg");

    readonly Socket m_socket;
    string m_account;
    Role m_role;

    public Session(Socket socket)
    {
        m_socket = socket;
        lock (s_accounts) s_sessions.Add(this);
    }

    /// <summary>
    /// Reads frames (0xEE 0xEE ends one, 0xEE 0x00 is a literal 0xEE) until the client leaves.
    /// </summary>
    public void Run()
    {
        Console.WriteLine("client {0} connected", m_socket.RemoteEndPoint);
        byte[] buffer = new byte[4096];
        MemoryStream frame = new MemoryStream();
        byte last = 0;
        try
        {
            int count;
            while ((count = m_socket.Receive(buffer)) > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (last == 0xEE && buffer[i] == 0xEE)
                    {
                        frame.SetLength(frame.Length - 1);
                        NetReceiver msg = new NetReceiver((int)frame.Length, 0);
                        msg.Init(frame);
                        lock (s_accounts)
                        {
                            Handle(msg);
                        }
                        frame.SetLength(0);
                        last = 0;
                        continue;
                    }
                    if (!(last == 0xEE && buffer[i] == 0))
                    {
                        frame.WriteByte(buffer[i]);
                    }
                    last = buffer[i];
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        lock (s_accounts) { LeaveRoomAndMatch(); }
        Console.WriteLine("client {0} left", m_account);
        m_socket.Close();
    }

    void Handle(NetReceiver msg)
    {
        switch ((ProtocolCode)msg.ID)
        {
            case ProtocolCode.C2L_LOGIN:
                m_account = msg.ReadString();
                Console.WriteLine("login {0}", m_account);
                if (!s_accounts.ContainsKey(m_account))
                {
                    s_accounts.Add(m_account, new List<Role>());
                }
                SendTables();
                SendRoles();
                break;
            case ProtocolCode.C2L_CREATE_ROLE:
            {
                msg.ReadInt32();
                string name = msg.ReadString();
                int sex = msg.ReadInt32();
                if (m_account != null && !string.IsNullOrEmpty(name) && FindRole(name) == null && s_roleKeys.Exists(r => r.ID == sex))
                {
                    s_accounts[m_account].Add(NewRole(name, sex));
                }
                SendRoles();
                break;
            }
            case ProtocolCode.C2L_DELETE_ROLE:
                s_accounts[m_account].Remove(FindRole(msg.ReadString()));
                SendRoles();
                break;
            case ProtocolCode.C2L_CHOOSE_ROLE:
                m_role = FindRole(msg.ReadString());
                if (m_role != null)
                {
                    EnterLobby();
                }
                break;
            case ProtocolCode.C2L_CUSTOM:
                if (m_role != null)
                {
                    OnCustom(msg);
                }
                break;
        }
    }

    Role FindRole(string name)
    {
        return m_account == null ? null : s_accounts[m_account].Find(r => r.Name == name);
    }

    /// <summary>
    /// A new role in the first free slot of four; its role key is its sex (1 girl, 2 boy).
    /// </summary>
    Role NewRole(string name, int sex)
    {
        Role role = new Role { Name = name };
        while (s_accounts[m_account].Exists(r => r.Slot == role.Slot))
        {
            role.Slot++;
        }
        object[] values = { name, 1, ++s_lastGuid, 1000, 100, 0, 0L, sex };
        for (int i = 0; i < values.Length; i++)
        {
            role.Props[PropNames[i]] = values[i];
        }
        role.Props["MoveSpeed"] = 5f;
        List<object[]> sign = new List<object[]>();
        for (int day = 1; day <= SignDays; day++)
        {
            sign.Add(new object[] { day, (int)(day == 1 ? SignState.CanSign : SignState.NotSavailable) });
        }
        role.Records["SignInRec"] = sign;
        role.Records["RecvLetterRec"] = new List<object[]>
        {
            new object[] { 1L, "System", 0, 0, 0, "Welcome", "Welcome to the game.", 0, "", DateTime.Now.ToOADate(), 0 },
            new object[] { 2L, "System", 0, 0, 0, "Gift", "A gift for you.", 0, "<mail><obj cfg=\"21901001\" amount=\"5\"/></mail>", DateTime.Now.ToOADate(), 0 },
        };
        return role;
    }

    void Send(NetSender sender)
    {
        sender.Transfer();
        m_socket.Send(sender.GetBuffer(), 0, sender.GetBufferLength(), SocketFlags.None);
    }

    static NetSender Begin(ProtocolCode code)
    {
        NetSender sender = new NetSender();
        sender.WriteByte((byte)code);
        return sender;
    }

    void SendTables()
    {
        NetSender props = Begin(ProtocolCode.L2C_DECLARE_PROPERTY_TABLE);
        props.WriteInt16((short)PropNames.Length);
        for (int i = 0; i < PropNames.Length; i++)
        {
            props.WriteString(PropNames[i]);
            props.WriteByte((byte)PropTypes[i]);
        }
        Send(props);
        NetSender records = Begin(ProtocolCode.L2C_DECLARE_RECORD_TABLE);
        records.WriteInt16((short)RecordNames.Length);
        for (int i = 0; i < RecordNames.Length; i++)
        {
            records.WriteString(RecordNames[i]);
            records.WriteInt16((short)RecordColumns[i].Length);
            foreach (SC_DATA_TYPE_ENUM type in RecordColumns[i])
            {
                records.WriteByte((byte)type);
            }
        }
        Send(records);
    }

    /// <summary>
    /// The role list; params are "1:level,3:role key,4:body,5:weapon".
    /// </summary>
    void SendRoles()
    {
        List<Role> roles = s_accounts[m_account];
        roles.Sort((a, b) => a.Slot.CompareTo(b.Slot));
        NetSender sender = Begin(ProtocolCode.L2C_LOGIN_SUCCESS);
        sender.WriteInt16((short)roles.Count);
        foreach (Role role in roles)
        {
            sender.WriteString(role.Name);
            sender.WriteInt32(role.Slot);
            sender.WriteInt64((long)role.Props["RGuid"]);
            sender.WriteString(string.Format("1:{0},3:{1},4:0,5:0", role.Props["Level"], role.Props["RoleKey"]));
        }
        Send(sender);
    }

    void WriteProps(NetSender sender, Dictionary<string, object> props)
    {
        sender.WriteInt16((short)props.Count);
        foreach (KeyValuePair<string, object> prop in props)
        {
            int index = Array.IndexOf(PropNames, prop.Key);
            sender.WriteInt16((short)index);
            sender.WriteData(PropTypes[index], prop.Value);
        }
    }

    /// <summary>
    /// The views, the scene, then the player (the client enters the scene with it) and its records.
    /// </summary>
    void EnterLobby()
    {
        Console.WriteLine("{0} enters the lobby as {1}", m_account, m_role.Name);
        foreach (E_VIEW_ID_DEF view in new[] { E_VIEW_ID_DEF.VIEW_ID_TOOL, E_VIEW_ID_DEF.VIEW_ID_EQUIP, E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG })
        {
            NetSender create = Begin(ProtocolCode.L2C_CREATE_VIEW);
            create.WriteInt16((short)view);
            create.WriteInt16((short)(view == E_VIEW_ID_DEF.VIEW_ID_TOOL ? 31 : 8));
            create.WriteInt16(0);
            Send(create);
        }
        SendViewItems();
        long id = (long)m_role.Props["RGuid"];
        NetSender scene = Begin(ProtocolCode.L2C_ENTER_SCENE);
        scene.WriteInt64(id);
        scene.WriteInt32(LobbySceneID);
        scene.WriteInt16(0);
        Send(scene);
        NetSender player = Begin(ProtocolCode.L2C_ADD_SCENE_OBJECT);
        player.WriteInt64(id);
        player.WriteInt32(0);
        WriteProps(player, m_role.Props);
        Send(player);
        for (int i = 0; i < RecordNames.Length; i++)
        {
            List<object[]> rows;
            if (!m_role.Records.TryGetValue(RecordNames[i], out rows))
                continue;
            NetSender add = Begin(ProtocolCode.L2C_RECORD_ADD_ROW);
            add.WriteInt64(id);
            add.WriteInt16((short)i);
            add.WriteInt16(-1);
            add.WriteInt16((short)rows.Count);
            foreach (object[] row in rows)
            {
                for (int c = 0; c < row.Length; c++)
                {
                    add.WriteData(RecordColumns[i][c], row[c]);
                }
            }
            Send(add);
        }
    }

    /// <summary>
    /// [int16 count]{byte type, value}, the message type first.
    /// </summary>
    void OnCustom(NetReceiver msg)
    {
        List<object> args = new List<object>();
        for (int i = msg.ReadInt16(); i > 0; i--)
        {
            args.Add(LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)msg.ReadByte(), msg).Value);
        }
        switch ((CLIENT_CUSTOM_MESSAGE_ENUM)GameConvert.IntConvert(args[0]))
        {
            case CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUERY_SERVER_TIME:
                SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_SERVER_TIME, GameConvert.LongConvert(args[1]), DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                break;
            default:
                Custom handler;
                if (s_custom.TryGetValue((CLIENT_CUSTOM_MESSAGE_ENUM)GameConvert.IntConvert(args[0]), out handler))
                {
                    handler(this, args);
                }
                else
                {
                    Console.WriteLine("custom message {0} not answered", args[0]);
                }
                break;
        }
    }

    delegate void Custom(Session session, List<object> args);

    /// <summary>Marks a method `void X(List&lt;object&gt; args)` of another part of Session as the answer to a client message.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    class AnswersAttribute : Attribute
    {
        public readonly CLIENT_CUSTOM_MESSAGE_ENUM Message;
        public AnswersAttribute(CLIENT_CUSTOM_MESSAGE_ENUM message) { Message = message; }
    }

    static readonly Dictionary<CLIENT_CUSTOM_MESSAGE_ENUM, Custom> s_custom = FindAnswers();

    static Dictionary<CLIENT_CUSTOM_MESSAGE_ENUM, Custom> FindAnswers()
    {
        Dictionary<CLIENT_CUSTOM_MESSAGE_ENUM, Custom> answers = new Dictionary<CLIENT_CUSTOM_MESSAGE_ENUM, Custom>();
        foreach (System.Reflection.MethodInfo m in typeof(Session).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
        {
            foreach (AnswersAttribute a in m.GetCustomAttributes(typeof(AnswersAttribute), false))
            {
                System.Reflection.MethodInfo method = m;
                answers[a.Message] = (session, args) => method.Invoke(session, new object[] { args });
            }
        }
        return answers;
    }

    void SendCustom(SERVER_CUSTOM_MESSAGE_ENUM type, params object[] values)
    {
        NetSender sender = Begin(ProtocolCode.L2C_SERVER_CUSTOM);
        sender.WriteInt16((short)(values.Length + 1));
        sender.WriteVar((int)type);
        foreach (object value in values)
        {
            sender.WriteVar(value);
        }
        Send(sender);
    }
}
