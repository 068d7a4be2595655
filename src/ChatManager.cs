/*
 * Keeps the client's chat history and turns server chat packets into display text. The handlers
 * registered in InitManager parse each packet and rewrite special tokens into link markup through
 * FormatSpecialChatdata and FormatSpecial. Player text is filtered through sensitiveLoader, and
 * each result is stored in static per-channel lists capped by MAXCOUNT, with game events raised
 * for the UI. History loads in a fixed order: InitCheckChatDatas clears the channel lists and
 * requests world history, OnServerChatWorld requests guild history when the player has a guild,
 * and CheckChatDatasComplete sorts the Total list and sets chatOnReady. Private, scene and paid
 * messages are kept in their own static collections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChatModuleManager : ManagerTemplate<ChatModuleManager>
{
    /// <summary>
    /// Cap on each stored list; AddChatData and AddSecrectChatData drop the oldest entry once a
    /// list holds this many.
    /// </summary>
    public const int MAXCOUNT = 30;
    /// <summary>
    /// Filters incoming player text through FromatDirtyLanguage before it is stored; system
    /// messages do not pass through it.
    /// </summary>
    private SensitiveCfgLoader sensitiveLoader = ConfigManager.Get<SensitiveCfgLoader >();

    /// <summary>
    /// Private conversations keyed by the other party's name, so messages in both directions share
    /// one list.
    /// </summary>
    static Dictionary<string, List<ChatData> > m_secretDatas = new Dictionary<string, List<ChatData> >();
    /// <summary>
    /// Messages per CHAT_CHANNEL value; Total also receives copies of world, guild and other public
    /// lines so one view can show them together. Being static, the data outlives any one instance
    /// of the manager.
    /// </summary>
    static Dictionary<int, List<ChatData> > m_chatDatas = new Dictionary<int, List<ChatData> >();
    /// <summary>
    /// Scene channel lines, kept apart from m_chatDatas and emptied whenever the scene is exited.
    /// </summary>
    static List<ChatData> m_sceneDatas = new List<ChatData>();
    /// <summary>
    /// Set only by InitCheckChatDatas; until then no incoming line is marked as spoken by the
    /// player.
    /// </summary>
    static private string m_userName;
    /// <summary>
    /// False while history is being reloaded; set true once world and, when needed, guild history
    /// have arrived.
    /// </summary>
    public static bool chatOnReady = false;

    public static bool PaidChatStatus
    {
        get
        {
            return _PaidChatStatus;
        }
        set
        {
            _PaidChatStatus = value;
        }
    }
    /// <summary>
    /// Paid messages queue in arrival order; TryGetPaidChat reads and RemovePaidChat drops entries
    /// by index.
    /// </summary>
    static List< PaidChat > m_paidChatList = new List<PaidChat>();
    static bool _PaidChatStatus = false;

    /// <summary>
    /// Returns every partner name that has a private list, including names that GetSecretChatData
    /// registered with an empty list.
    /// </summary>
    public List<string> GetAllSelfChatName()
    {
        List<string> vList = new List<string>();
        foreach( KeyValuePair<string, List<ChatData> > vPair in m_secretDatas )
        {
            if( !vList.Contains( vPair.Key ) )
            {
                vList.Add( vPair.Key );
            }
        }
        return vList;
    }

    /// <summary>
    /// Item link markup: {0} is the link color as hex with alpha, {1} the item id, {2} the display
    /// color and {3} the item name.
    /// </summary>
    private string chatItemFormat = "<href color={0} content=3,{1}><color={2}>{3}</color></href>";
    /// <summary>
    /// Position link markup: {0} scene id, {1} scene type, {2} the x_y_z coordinates and {3} the
    /// visible text.
    /// </summary>
    private string positionFormat = "<href color=7FFF00FF content=10,{0}_{1}_{2}><color=#7FFF00>{3}</color></href>";
    /// <summary>
    /// Hooks the server chat messages and the scene events that drive the history and the system
    /// message loop.
    /// </summary>
    protected override void InitManager()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT_CHECK_INFO, OnServerChatCheck);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHECK_CHAT_WORLD, OnServerChatWorld);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHECK_CHAT_GUILD, OnServerChatGuild);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLEAR_CHAT_WORLD, OnServerClearChat);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, OnServerChat);
        GameEventManager.RegisterEvent(GameEventTypes.MainUIReady, StartShowSysMsg);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, ExitCallBack);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_ESCORT_SYSINFO, OnEscortSysinfo);
    }

    void ExitCallBack(GameEventTypes type, QuickVarList varlist)
    {
        m_sceneDatas.Clear();
    }

    /// <summary>
    /// Turns a server escort report into a guild-channel chat line sent back to the server, but
    /// only when the victim id matches the main player's RGuid.
    /// </summary>
    public void OnEscortSysinfo(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Index 0 is skipped, and the int at index 1 is read but not kept; victim, robber and the
        // joined string follow it.
        int index = 1;
        varList.ReadInt32(index++);
        Int64 victim = varList.ReadInt64(index++);
        string robber = varList.ReadString(index++);
        string joinstr = varList.ReadString(index++);

        if (NetObjectManager.MainPlayer.GetPropLong("RGuid") != victim)
            return;

        using (QuickVarList varlist = QuickVarList.Get())
        {
            varlist.AddInt32((int)CHAT_CHANNEL.Gang);
            varlist.AddInt32(2);
            // joinstr must split into exactly two comma-separated parts; the first is a language
            // key whose text is a format taking the robber's name at {0}. Any other shape sends
            // nothing, and the using block still returns the list.
            string[] joinarr = joinstr.Split(',');
            if (joinarr.Length != 2)
                return;
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(GameItemUtil.GetLanguage(joinarr[0]), robber);
            Debug.Log(sb.ToString());
            varlist.AddString(sb.ToString());
            SendToServerChat(varlist);
        }
    }

    /// <summary>
    /// Restarting by name keeps a single ShowSysMsg loop running even when MainUIReady fires more
    /// than once.
    /// </summary>
    void StartShowSysMsg(GameEventTypes eventType, QuickVarList args)
    {
        StopCoroutine("ShowSysMsg");
        StartCoroutine("ShowSysMsg");
    }

    //增加聊天信息
    //systemmessage
    public void AddSystemMsg(string msg, int position)
    {
        // position is cast straight to a channel; unlike server system messages, the text is
        // stored only in that channel and not in Total, and it is also shown on screen at once.
        ChatData data = new ChatData();
        data.isVoice = false;
        data.channel = (CHAT_CHANNEL)position;
        data.speaker = CHAT_SPEAKER.SYSTEM;
        data.text = msg;
        AddChatData((int) data.channel, data);
        GameItemUtil.ShowSystemMessage(msg);
        using (QuickVarList varlist = QuickVarList.Get())
        {
            varlist.AddInt((int)data.channel);
            GameEventManager.RaiseEvent(GameEventTypes.SystemMessage, varlist);
        }
    }

    /// <summary>
    /// Parses one live chat packet: index 1 is the channel, and the layout of the remaining values
    /// depends on it.
    /// </summary>
    private void OnServerChat(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        ChatData data = new ChatData();
        int index = 1;
        int channel = varList.ReadInt32(index);
        data.channel = (CHAT_CHANNEL)channel;
        // Paid messages carry the name at index 2 and the content at index 3; they are queued for
        // TryGetPaidChat and raise no event.
        if (data.channel == CHAT_CHANNEL.Paid)
        {
            string playerName = varList.ReadString(2);
            string content = varList.ReadString(3);
            PaidChat chat;
            chat.player_name = playerName;
            chat.content = content;
            m_paidChatList.Add(chat);
        }
        else if (data.channel == CHAT_CHANNEL.System)
        {
            data.isVoice = false;
            data.speaker = CHAT_SPEAKER.SYSTEM;

            // sysID is both the config key for the target channel and the language key of the
            // format string.
            string sysID = varList.ReadString(2);

            SysMsgCfg sysCfg = ConfigManager.Get<SysMsgCfgLoader>().GetCfg(sysID);
            if (sysCfg != null)
            {
                data.channel = (CHAT_CHANNEL)(sysCfg.position);
            }

            string sysFormat = GameItemUtil.GetLanguage(sysID);
            // Index 3 holds the parameter count, and the parameters follow from index 4. Each
            // parameter is swapped for its name_ language text if that exists, otherwise for its
            // own language text, otherwise kept raw; for example, the value 1001 shows the
            // name_1001 text when that key has one.
            int count = varList.ReadInt32(3);
            string[] sysparams = new string[count];
            for (int i = 0; i < count; i++)
            {
                string value = varList.ReadString(4 + i);

                int colorIndex = -1;
                int tempIndex;
                int.TryParse(value, out tempIndex);
                if (!string.IsNullOrEmpty(GameItemUtil.GetLanguage("name_" + value)))
                {
                    value = GameItemUtil.GetLanguage("name_" + value);
                }
                else if (!string.IsNullOrEmpty(GameItemUtil.GetLanguage(value)))
                {
                    value = GameItemUtil.GetLanguage(value);
                }
                if (colorIndex != -1)
                {
                    string colorCfg = GameItemUtil.GetLanguage("color_" + colorIndex);
                    value = string.Format("<color={0}>{1}</color>", colorCfg, value);
                }
                sysparams[i] = value;
            }
            // The system format needs a placeholder for every parameter; the line goes into its
            // config channel and into Total.
            data.text = string.Format(sysFormat, sysparams);
            AddChatData((int)data.channel, data);
            AddChatData((int)CHAT_CHANNEL.Total, data);
            using (QuickVarList varlist = QuickVarList.Get())
            {
                varlist.AddInt((int)data.channel);
                // This message id also raises ChatData, so chat views refresh as well as system
                // message views.
                if (sysID == "WorldBossComeCall")
                {
                    GameEventManager.RaiseEvent(GameEventTypes.ChatData, varlist);
                }
                GameEventManager.RaiseEvent(GameEventTypes.SystemMessage, varlist);
            }
        }
        else if (data.channel == CHAT_CHANNEL.Scene)
        {
            // Scene lines carry only speaker and text, with no time, level or role data.
            data.speakerName = varList.ReadString(2);
            string msg = varList.ReadString(3);
            FormatSpecialChatdata(data, msg);
            data.text = sensitiveLoader.FromatDirtyLanguage(data.text);
            AddSceneData(data);
            using (QuickVarList varlist = QuickVarList.Get())
            {
                varlist.AddInt((int)data.channel);
                varlist.AddString(data.speakerName);
                GameEventManager.RaiseEvent(GameEventTypes.ChatData, varlist);
            }
        }
        else
        {
            // Layout for the remaining channels: speaker at 2, text 3, time 4, role key 5, hat 6,
            // level 7, and for private chat the target name at 8.
            data.speakerName = varList.ReadString(2);

            if (data.speakerName == m_userName)
            {
                data.speaker = CHAT_SPEAKER.ROLE;
            }

            string msg = varList.ReadString(3);

            FormatSpecialChatdata(data, msg);
            data.text = sensitiveLoader.FromatDirtyLanguage(data.text);

            data.time = varList.ReadDouble(4);
            data.rolekey = varList.ReadInt32(5);
            //hat
            data.hat = varList.ReadInt32(6);
            //level
            data.level = varList.ReadInt32(7);
            // Private lines are keyed by the partner: the target when the player spoke, otherwise
            // the speaker.
            if (channel == (int)CHAT_CHANNEL.Secret)
            {
                //私聊目标名称
                data.targetName = varList.ReadString(8);
                if (data.speakerName == m_userName)
                {
                    AddSecrectChatData(data.targetName, data);
                }
                else
                {
                    AddSecrectChatData(data.speakerName, data);
                }
            }
            else
            {
                AddChatData((int)CHAT_CHANNEL.Total, data);
                AddChatData(channel, data);
            }
            using (QuickVarList varlist = QuickVarList.Get())
            {
                varlist.AddInt((int)data.channel);
                varlist.AddString(data.speakerName);
                GameEventManager.RaiseEvent(GameEventTypes.ChatData, varlist);
            }
        }
    }

    void OnServerChatCheck(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        GameEventManager.RaiseEvent(GameEventTypes.ChatPlayerInfo, null);
    }

    /// <summary>
    /// Guild history arrives in rows of nine values starting at index 1. Each row holds the
    /// speaker, the text at +2, time +3, VIP level +4, role key +5, hat +6 and level +8; offsets +1
    /// and +7 are not read.
    /// </summary>
    void OnServerChatGuild(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int rowSize = 9;
        for (int i = 1; i < varList.Length; i += rowSize)
        {
            ChatData data = new ChatData();
            //读取
            data.channel = CHAT_CHANNEL.Gang;
            data.speakerName = varList.ReadString(i);
            if (data.speakerName == m_userName)
            {
                data.speaker = CHAT_SPEAKER.ROLE;
            }

            string msg = varList.ReadString(i + 2);

            FormatSpecialChatdata(data, msg);
            data.text = sensitiveLoader.FromatDirtyLanguage(data.text);
            data.time = varList.ReadDouble(i + 3);
            data.vipLevel = varList.ReadInt32(i + 4);
            data.rolekey = varList.ReadInt32(i + 5);
            data.hat = varList.ReadInt32(i + 6);

            //level
            data.level = varList.ReadInt32(i + 8);
            //存储
            AddChatData((int)CHAT_CHANNEL.Gang, data);
            AddChatData((int)CHAT_CHANNEL.Total, data);
        }

        // Guild history is the last step of the load, so the combined list is finalised here.
        CheckChatDatasComplete();
    }

    /// <summary>
    /// World history arrives in rows of six values from index 1; for example, a list of length 13
    /// gives rows at 1 and 7.
    /// </summary>
    void OnServerChatWorld(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        int rowSize = 6;
        for (int i = 1; i < varList.Length; i += rowSize)
        {
            ChatData data = new ChatData();
            //读取
            data.channel = CHAT_CHANNEL.World;
            data.speakerName = varList.ReadString(i);
            if (data.speakerName == m_userName)
            {
                data.speaker = CHAT_SPEAKER.ROLE;
            }
            string msg = varList.ReadString(i + 1);
            FormatSpecialChatdata(data, msg);
            data.text = sensitiveLoader.FromatDirtyLanguage(data.text);
            data.time = varList.ReadDouble(i + 2);

            data.rolekey = varList.ReadInt32(i + 3);
            //hat
            data.hat = varList.ReadInt32(i + 4);
            //level
            data.level = varList.ReadInt32(i + 5);
            //存储
            AddChatData((int)CHAT_CHANNEL.World, data);
            AddChatData((int)CHAT_CHANNEL.Total, data);
        }
        // With no guild (GuildGuid below 1) loading ends here; otherwise guild history is
        // requested and OnServerChatGuild finishes the load. A missing main player also takes the
        // request path.
        if (NetObjectManager.MainPlayer != null && NetObjectManager.MainPlayer.GetPropLong("GuildGuid", 0) < 1)
        {
            CheckChatDatasComplete();
        }
        else
        {
            SendToServerCheckChat((int)CHAT_CHANNEL.Gang);
        }
    }

    //特殊消息的颜色解析
    void FormatSpecialChatdata(ChatData data, string msg)
    {
        // Whole-message forms are split on underscores: pvif_text_duration_url is a voice clip,
        // cit_id_color_name an item link and psi_scene_type_x_y_z a position link. Anything else
        // goes to FormatSpecial, and any plain text that happens to match one of these shapes is
        // handled the same way.
        string[] datas = msg.Split('_');
        data.isVoice = false;

        if (datas.Length == 4 && datas[0].Equals("pvif"))
        {
            Debug.Log("receive ------- voice data");

            data.isVoice = true;
            data.text = datas[1];
            data.voiceDuration = datas[2];
            data.voiceURL = datas[3];

            return;
        }
        else if (datas.Length == 4 && datas[0].Equals("cit") )
        {
            Debug.Log("receive ------- item data");

            int id = GameConvert.IntConvert(datas[1],0);
            int tinycolor = GameConvert.IntConvert(datas[2],0);
            // Color tiers below 1, including text that converts to 0, fall back to tier 1.
            if (tinycolor < 1)
                tinycolor = 1;
            string color = GameItemUtil.GetLanguage("color_"+tinycolor);
            string name = datas[3];
            // The language color has its first character dropped and FF appended, so a value like
            // #7FFF00 becomes 7FFF00FF for the link color.
            data.text = string.Format(chatItemFormat, color.Substring(1) + "FF", id, color, name);
            return;
        }
        else if (datas.Length==6 && datas[0].Equals("psi"))
        {
            Debug.Log("receive ------- position data");

            int sceneid = GameConvert.IntConvert(datas[1],0);
            int sceneType = GameConvert.IntConvert(datas[2],0);
            string posx = datas[3];
            string posy = datas[4];
            string posz = datas[5];
            string scenename = GameItemUtil.GetLanguage($"minmap_name_{sceneid}");
            // The visible text shows the map name with x and z only; y travels only in the link
            // content.
            data.text = string.Format(positionFormat, sceneid, sceneType, posx + "_" + posy + "_" + posz, scenename + "(" + posx + "," + posz + ")");
            return;
        }
        data.text = FormatSpecial(msg);
    }

    /// <summary>
    /// Replaces each ¥...¥ token in free text with link markup; null or empty input gives an empty
    /// string.
    /// </summary>
    public string FormatSpecial(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }

        // The match is lazy, so ¥a¥ and ¥b¥ count as two tokens; tokens of any other shape stay in
        // the text unchanged.
        MatchCollection matchresult = Regex.Matches(content, @"\¥(.*?)\¥");
        for (int i = 0, imax = matchresult.Count; i < imax; ++i)
        {
            string token = matchresult[i].Value;
            string[] datas = token.Trim('¥').Split('_');
            // For ¥cit_1001¥, the color tier comes from item 1001's default Color property and the
            // name from language key name_1001.
            if (datas.Length == 2 && datas[0].Equals("cit") )
            {
                int id = GameConvert.IntConvert(datas[1],0);
                int tinycolor = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(id, "Color"),0);
                if (tinycolor<1)
                {
                    tinycolor = 1;
                }
                string color = GameItemUtil.GetLanguage("color_" + tinycolor);
                string name = GameItemUtil.GetLanguage("name_"+id);
                // Replace swaps every copy of the token, so a repeated token is converted on its
                // first match.
                content = content.Replace(token, string.Format(chatItemFormat, color.Substring(1) + "FF", id, color, name));
            }
            else if (datas.Length == 6 && datas[0].Equals("psi"))
            {
                int sceneid = GameConvert.IntConvert(datas[1],0);
                int sceneType = GameConvert.IntConvert(datas[2],0);
                string posx = datas[3];
                string posy = datas[4];
                string posz = datas[5];
                string scenename = GameItemUtil.GetLanguage($"minmap_name_{sceneid}");
                content = content.Replace(token, string.Format(positionFormat, sceneid, sceneType, posx + "_" + posy + "_" + posz, scenename + "(" + posx + "," + posz + ")"));
            }
        }
        return content;
    }

    private void OnServerClearChat(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        GameEventManager.RaiseEvent(GameEventTypes.ChatClear, null);
    }

    /// <summary>
    /// Sends player text on the Paid channel; the packet is channel, 0, content, the same order
    /// OnEscortSysinfo builds.
    /// </summary>
    static public void SendToServerChat(string content)
    {
        //11 0 content
        using (QuickVarList varlist = QuickVarList.Get())
        {
            varlist.AddInt32((int)CHAT_CHANNEL.Paid);
            varlist.AddInt32(0);
            varlist.AddString(content);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHAT, varlist);
        }
    }

    /// <summary>
    /// Index -1 means the newest entry; the method returns false with a default chat when the list
    /// is empty or the index is past the end.
    /// </summary>
    public static bool TryGetPaidChat( int index, out PaidChat chat )
    {
        if (index == -1)
        {
            index = m_paidChatList.Count - 1;
        }

        chat = new PaidChat();
        if ( index >= m_paidChatList.Count || m_paidChatList.Count <= 0 )
        {
            return false;
        }
        chat = m_paidChatList[ index ];
        return true;
    }

    /// <summary>
    /// Defaults to dropping the oldest entry; an index past the end is ignored.
    /// </summary>
    public static void RemovePaidChat( int index = 0 )
    {
        if ( index >= m_paidChatList.Count )
        {
            return;
        }
        m_paidChatList.RemoveAt( index );
    }

    /// <summary>
    /// Sends a caller-built packet unchanged; the caller keeps ownership of the list.
    /// </summary>
    static public void SendToServerChat(QuickVarList varlist)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHAT, varlist);
    }

    static public void SendToServerCheckChat(int channel)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHECK_CHAT, channel);
    }

    static public void SendToServerCheckChatInfo(string otherName)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_OTHER_ROLE_INFO, otherName);
    }

    static public void SendToServerClearChat(int channel)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CHAT_CLEAR_SCREEN, channel);
    }

    /// <summary>
    /// Keeps at most MAXCOUNT lines per partner: at 30 entries the oldest is removed before the new
    /// one is added.
    /// </summary>
    void AddSecrectChatData(string name, ChatData chatdata)
    {
        List<ChatData> datas;
        if (!m_secretDatas.TryGetValue(name, out datas))
        {
            datas = new List<ChatData>();
            datas.Add(chatdata);
            m_secretDatas.Add(name, datas);
        }
        else
        {
            if (datas.Count >= MAXCOUNT)
            {
                datas.RemoveAt(0);
            }
            datas.Add(chatdata);
        }
    }

    /// <summary>
    /// The same capped list is kept per channel; for example, a Total list at 30 entries drops
    /// entry 0 and stays at 30.
    /// </summary>
    public void AddChatData(int channel, ChatData chatdata)
    {
        List<ChatData> datas;
        if (!m_chatDatas.TryGetValue(channel, out datas))
        {
            datas = new List<ChatData>();
            datas.Add(chatdata);
            m_chatDatas.Add(channel, datas);
        }
        else
        {
            if (datas.Count >= MAXCOUNT)
            {
                datas.RemoveAt(0);
            }
            datas.Add(chatdata);
        }
    }

    /// <summary>
    /// Trims only when more than MAXCOUNT lines are held, so the scene list can reach MAXCOUNT + 1
    /// entries.
    /// </summary>
    public void AddSceneData(ChatData chatdata)
    {
        if (m_sceneDatas.Count > MAXCOUNT)
        {
            m_sceneDatas.RemoveAt(0);
        }
        m_sceneDatas.Add(chatdata);
    }

    /// <summary>
    /// Orders lines by time ascending, oldest first.
    /// </summary>
    int SortIntegratedData(ChatData data1, ChatData data2)
    {
        if (data1.time > data2.time) return 1;
        else if (data1.time < data2.time) return -1;
        else return 0;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the stored history.
    /// </summary>
    static public List<ChatData> GetSceneChatData()
    {
        return m_sceneDatas;
    }

    /// <summary>
    /// Creates and registers an empty list for an unknown name, then deletes stored lines in which
    /// the current player is neither speaker nor target, comparing against the live Name property.
    /// </summary>
    public static List<ChatData> GetSecretChatData(string name)
    {
        List<ChatData> datas;
        if (!m_secretDatas.TryGetValue(name, out datas))
        {
            datas = new List<ChatData>();
            m_secretDatas.Add(name, datas);
        }
        
        string userName = NetObjectManager.MainPlayer.GetPropString("Name");

        for (int i = datas.Count - 1  ; i >= 0 ; i--)
        {            
            if (datas[i].targetName != userName && datas[i].speakerName != userName)
            {
                datas.RemoveAt(i);
            }
        }

        return datas;
    }

    /// <summary>
    /// An unknown channel gets an empty list added to the store; the live list is returned.
    /// </summary>
    static public List<ChatData> GetChatData(int channel)
    {
        //channel == 0 综合信息
        List<ChatData> datas;
        if (!m_chatDatas.TryGetValue(channel, out datas))
        {
            datas = new List<ChatData>();
            m_chatDatas.Add(channel, datas);
        }
        return datas;
    }

    /// <summary>
    /// Decides whether a line is shown. Lines without a speaker, or spoken by the player, always
    /// pass. World, Gang, Team, MakeTeam and System lines are hidden when the player's matching
    /// channel setting is above 0, and all other channels pass.
    /// </summary>
    static public bool CheckChatData(int channel, string speaker = "")
    {
        if (string.IsNullOrEmpty(speaker))
        {
            return true;
        }
        var player = NetObjectManager.MainPlayer;
        if (!string.IsNullOrEmpty(speaker) && speaker == player.GetPropString("Name"))
        {
            return true;
        }
        switch (channel)
        {
            case (int)CHAT_CHANNEL.World:
                if (player.GetPropLong("WorldChannelSet") > 0L)
                {
                    return false;
                }
                break;
            case (int)CHAT_CHANNEL.Gang:
                if (player.GetPropLong("GuildChannelSet") > 0L)
                {
                    return false;
                }
                break;
            case (int)CHAT_CHANNEL.Team:
                if (player.GetPropLong("TeamChannelSet") > 0L)
                {
                    return false;
                }
                break;
            case (int)CHAT_CHANNEL.MakeTeam:
                if (player.GetPropLong("MakeTeamChannelSet") > 0L)
                {
                    return false;
                }
                break;
            case (int)CHAT_CHANNEL.System:
                if (player.GetPropLong("SystemChannelSet") > 0L)
                {
                    return false;
                }
                break;
        }


        return true;
    }

    /// <summary>
    /// Starts a full history reload: records the player name used to mark the player's own lines,
    /// empties the channel lists and asks for world history. Private and scene lists are kept.
    /// </summary>
    static public void InitCheckChatDatas()
    {
        m_userName = NetObjectManager.MainPlayer.GetPropString("Name");

        ClearAllChatDatas();

        SendToServerCheckChat((int)CHAT_CHANNEL.World);
    }

    /// <summary>
    /// Server rows arrive per channel, so Total is sorted by time before the UI is told the data is
    /// ready.
    /// </summary>
    void CheckChatDatasComplete()
    {
        GetChatData((int)CHAT_CHANNEL.Total).Sort(SortIntegratedData);
        chatOnReady = true;
        GameEventManager.RaiseEvent(GameEventTypes.ChatDatasReady, null);
    }




    /// <summary>
    /// Empties only the per-channel lists; private, scene and paid messages stay.
    /// </summary>
    static public void ClearAllChatDatas()
    {
        chatOnReady = false;	//临时
        m_chatDatas.Clear();

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT_CHECK_INFO, OnServerChatCheck);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHECK_CHAT_WORLD, OnServerChatWorld);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHECK_CHAT_GUILD, OnServerChatGuild);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLEAR_CHAT_WORLD, OnServerClearChat);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, OnServerChat);
        GameEventManager.UnregisterEvent(GameEventTypes.MainUIReady, StartShowSysMsg);
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, ExitCallBack);
        StopAllCoroutines();
    }

    /// <summary>
    /// Real-time loop that waits 100 seconds, ends if the main player is gone, then waits 200
    /// seconds more; timeScale does not slow it.
    /// </summary>
    System.Collections.IEnumerator ShowSysMsg()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(100);
            if (NetObjectManager.MainPlayer == null)
            {
                break;
            }
            yield return new WaitForSecondsRealtime(200);
        }
    }
}

/// <summary>
/// One stored chat line. Voice fields are set only when isVoice is true and targetName only for
/// private lines. Time, role key, hat and level are filled only where the packet carries them, so
/// scene and system lines leave them at their defaults.
/// </summary>
public class ChatData
{
    public CHAT_SPEAKER speaker;
    public CHAT_CHANNEL channel;
    public string text;
    public string speakerName;
    public string targetName;
    public double time;
    public int vipLevel;
    public int level;
    public int rolekey;
    public int hat;

    public bool isVoice;
    public string voiceDuration;
    public string voiceURL;
}
