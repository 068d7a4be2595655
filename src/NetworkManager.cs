using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The connection to the game server: connects the GameSocket, logs in, keeps the role list,
/// sends role requests and custom messages, and hands server custom messages to their handlers.
/// Custom messages in both directions are [int16 count]{byte SC_DATA_TYPE_ENUM, value}, the
/// message type first.
/// </summary>
public class NetworkManager : ManagerTemplate<NetworkManager>
{
    static GameSocket s_socket = new GameSocket();
    static Dictionary<SERVER_CUSTOM_MESSAGE_ENUM, ServerCustomHandler> s_handlers = new Dictionary<SERVER_CUSTOM_MESSAGE_ENUM, ServerCustomHandler>();

    public static NetworkUserType userType;

    /// <summary>
    /// The roles of the last login reply, refreshed after each role request.
    /// </summary>
    public static List<RoleInfo> RoleList = new List<RoleInfo>();

    protected override void InitManager()
    {
        GameEventManager.RegisterEvent(GameEventTypes.EngineLoginSuccess, OnLoginSuccess);
        GameEventManager.RegisterEvent(GameEventTypes.EngineServerCustom, OnServerCustom);
        NetObjectManager.Init();
    }

    public static bool Connected
    {
        get { return s_socket.State == GameSocketStates.Connected; }
    }

    public static void Connect(string host, int port)
    {
        s_socket.Connect(host, port);
    }

    public static void Disconnect()
    {
        s_socket.Disconnect();
    }

    /// <summary>
    /// Called from the socket thread when the connection is lost.
    /// </summary>
    public static void ResetRoleInfo()
    {
        RoleList = new List<RoleInfo>();
        userType = NetworkUserType.Login;
    }

    public static void RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM msgType, ServerCustomHandler handler)
    {
        ServerCustomHandler current;
        s_handlers.TryGetValue(msgType, out current);
        s_handlers[msgType] = current - handler + handler;
    }

    public static void UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM msgType, ServerCustomHandler handler)
    {
        ServerCustomHandler current;
        if (s_handlers.TryGetValue(msgType, out current))
        {
            s_handlers[msgType] = current - handler;
        }
    }

    static NetSender Begin(ProtocolCode code)
    {
        NetSender sender = LSProtocolAdapter.FetchSender();
        sender.WriteByte((byte)code);
        return sender;
    }

    static void Send(NetSender sender)
    {
        if (Connected)
        {
            s_socket.Send(sender);
        }
        else
        {
            LSProtocolAdapter.PutSender(sender);
        }
    }

    public static void SendDefaultLoginRequest(string account, string password)
    {
        NetSender sender = Begin(ProtocolCode.C2L_LOGIN);
        sender.WriteString(account);
        sender.WriteString(password);
        Send(sender);
    }

    public static void ChooseRole(RoleInfo role)
    {
        NetSender sender = Begin(ProtocolCode.C2L_CHOOSE_ROLE);
        sender.WriteString(role.RoleName);
        Send(sender);
    }

    public static void CreateRole(int index, string name, int sex)
    {
        NetSender sender = Begin(ProtocolCode.C2L_CREATE_ROLE);
        sender.WriteInt32(index);
        sender.WriteString(name);
        sender.WriteInt32(sex);
        Send(sender);
    }

    public static void DeleteRole(string name)
    {
        NetSender sender = Begin(ProtocolCode.C2L_DELETE_ROLE);
        sender.WriteString(name);
        Send(sender);
    }

    /// <summary>
    /// Sends the message with its values; a QuickVarList value sends each of its values.
    /// </summary>
    public static void SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM msgType, params object[] args)
    {
        List<object> values = new List<object> { (int)msgType };
        foreach (object arg in args)
        {
            QuickVarList list = arg as QuickVarList;
            for (int i = 0; list != null && i < list.Length; i++)
            {
                values.Add(list.GetObject(i));
            }
            if (list == null)
            {
                values.Add(arg);
            }
        }
        NetSender sender = Begin(ProtocolCode.C2L_CUSTOM);
        sender.WriteInt16((short)values.Count);
        foreach (object value in values)
        {
            sender.WriteVar(value);
        }
        Send(sender);
    }

    public static void SendGMCommand(string command)
    {
        SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GM, command);
    }

    /// <summary>
    /// Asks for a recharge bill (order number) for a diamond price row.
    /// </summary>
    public static void SendBuyDiamondsRequest(int id)
    {
        SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_RECHARGE_BILL, id);
    }

    /// <summary>
    /// Asks for the reward of a watched lobby video.
    /// </summary>
    public static void SendGetHobbyVideoAdAward()
    {
        SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ADVERT_REWARD);
    }

    /// <summary>
    /// [int16 count]{string name, int32 slot, int64 guid, string params "key:value,..."}. The
    /// previous scene and views are forgotten; after a role was created (a guid not in the list
    /// before), that role enters.
    /// </summary>
    static void OnLoginSuccess(GameEventTypes type, QuickVarList args)
    {
        NetReceiver msg = (NetReceiver)args.GetObject(0);
        List<RoleInfo> roles = new List<RoleInfo>();
        for (int i = msg.ReadInt16(); i > 0; i--)
        {
            roles.Add(new RoleInfo { RoleName = msg.ReadString(), RoleIndex = msg.ReadInt32(), RoleGuid = msg.ReadInt64(), RoleParams = msg.ReadString() });
        }
        RoleInfo created = roles.Find(r => !RoleList.Exists(old => old.RoleGuid == r.RoleGuid));
        RoleList = roles;
        NetObjectManager.Clear();
        if (userType == NetworkUserType.CreateRole && created != null)
        {
            userType = NetworkUserType.EnterGame;
            ChooseRole(created);
        }
    }

    static void OnServerCustom(GameEventTypes type, QuickVarList args)
    {
        NetReceiver msg = (NetReceiver)args.GetObject(0);
        QuickVarList values = new QuickVarList();
        for (int i = msg.ReadInt16(); i > 0; i--)
        {
            values.Add(LSNetDefine.ReadData((SC_DATA_TYPE_ENUM)msg.ReadByte(), msg).Value);
        }
        SERVER_CUSTOM_MESSAGE_ENUM msgType = (SERVER_CUSTOM_MESSAGE_ENUM)values.GetInt(0);
        ServerCustomHandler handlers;
        if (!s_handlers.TryGetValue(msgType, out handlers) || handlers == null)
        {
            return;
        }
        // Each handler reads from the start; the list is not pooled, so a handler may keep it.
        foreach (ServerCustomHandler handler in handlers.GetInvocationList())
        {
            values.ResetRead();
            try
            {
                handler(msgType, values);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
