/*
 * Shows a team room: its id, one slot per roomlist child, and a start button for the leader.
 * OnStart fills it from the panel's Data. Six values mean the local player just created the room,
 * and more mean a room id followed by five values per player. After that the server drives it: a
 * room-info notice makes the panel ask for a refresh, and the refresh result rebuilds teamList and
 * every slot. Leadership decides whether the start and kick buttons show.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// roomlist is the parent of the player slots; each slot is a child found by index.
/// </summary>
public class TeamPanelManifest
{
    [UIManifestComment("roomid")] public Text roomid;
    [UIManifestComment("roomlist")] public Transform roomlistTra;
    [UIManifestComment("startbtn")] public Transform startbtn;
}
/// <summary>
/// One player, read from five values in a row: guid, name, role key, level and post type.
/// </summary>
public class TeamPlayerInfo
{
    public long guid;
    public string name;
    public int rolekey;
    public int level;
    public int posttype;
    public TeamPlayerInfo(long guid , string name , int rolekey , int level , int type)
    {
        this.guid = guid;
        this.name = name;
        this.rolekey = rolekey;
        this.level = level;
        this.posttype = type;
    }
}
public class TeamPanel : UIBase
{
    [UIComponentManifest(typeof(TeamPanelManifest))] public string paneldata;
    private TeamPanelManifest manifest;

    /// <summary>
    /// Values match the post type ints in the data: 1 marks the leader, 0 a member.
    /// </summary>
    private enum PostType : int
    {
        pos_member = 0,
        pos_leader = 1
    };
    /// <summary>
    /// Players in slot order: entry i is drawn in roomlist child i.
    /// </summary>
    private List<TeamPlayerInfo> teamList = new List<TeamPlayerInfo>();
    private RoleKeyCfgLoader roleLoader;

    /// <summary>
    /// Decides whether member slots show kick buttons; OnStart sets it on room creation and
    /// IsEnableStartBtn recomputes it on each full redraw.
    /// </summary>
    private bool IsLocalLeader = false;

    protected override void Init()
    {
        manifest = ReadManifest<TeamPanelManifest>(paneldata);
        roleLoader = ConfigManager.Get<RoleKeyCfgLoader>();
    }
    
    protected override void OnStart()
    {
        IsLocalLeader = false;
        // Slots are blanked first so a reopened panel shows no old players.
        ResetRoomAllPlayerInfo();
        teamList.Clear();
        // Layout: room id, then the creator's guid, name, role key, level and post type. This path
        // draws slot 0 without adding to teamList, which stays empty until the first refresh
        // result.
        if (Data != null && Data.Length == 6)
        {
            //房间创建 第一个人是玩家自己
            IsLocalLeader       = true;
            long roomid         = Data.GetLong(0);
            long guid           = Data.GetLong(1);
            string name         = Data.GetString(2);
            int rolekey         = Data.GetInt(3);
            int level           = Data.GetInt(4);
            int type            = Data.GetInt(5);

            TeamPlayerInfo info = new TeamPlayerInfo(guid, name, rolekey, level, type);       
            
            RefreshRoomId(roomid);
            RefreshPlayer(0, info);
            // Shown directly, since IsEnableStartBtn would find an empty teamList here.
            SetActive(manifest.startbtn.gameObject, true);
        }
        else if (Data != null && Data.Length > 6)
        {
            ///别人推荐进来
            ///房间roomid
            long roomid = Data.GetLong(0);

            // Players start at index 1 in blocks of five: with length 11 the blocks start at 1 and
            // 6. Length must be 1 + 5n so the last block is complete.
            for (int i = 1; i < Data.Length; i += 5)
            {
                long guid       = Data.GetLong(i);
                string name     = Data.GetString(i + 1);
                int rolekey     = Data.GetInt(i + 2);
                int level       = Data.GetInt(i + 3);
                int type        = Data.GetInt(i + 4);

                TeamPlayerInfo info = new TeamPlayerInfo(guid, name, rolekey, level, type);
                teamList.Add(info);
            }  
            
            RefreshRoomId(roomid);
            RefreshAllPlayerInfo();
        }
    }

    protected override void Register()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REFRESH_ROOM_INFO, RefreshRoomCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REFRESH_ROOM_RESULT, RefreshRoomResultCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_QUIT_ROOM_RESULT, QuitRoomResultCallback);
    }

    protected override void UnRegister()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REFRESH_ROOM_INFO, RefreshRoomCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_REFRESH_ROOM_RESULT, RefreshRoomResultCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_QUIT_ROOM_RESULT, QuitRoomResultCallback);
    }

    /// <summary>
    /// Does not read the notice; it asks the server for fresh room data, which arrives through
    /// RefreshRoomResultCallback.
    /// </summary>
    private void RefreshRoomCallback(SERVER_CUSTOM_MESSAGE_ENUM servertype, QuickVarList varlist)
    {
        //刷新请求
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REFRESH_ROLEINFO);
    }

    /// <summary>
    /// Index 0 is not read. The room id sits at 1 and player blocks of five start at 2, e.g. length
    /// 12 gives blocks at 2 and 7. Slots are blanked first so a player who left does not stay in a
    /// trailing slot.
    /// </summary>
    private void RefreshRoomResultCallback(SERVER_CUSTOM_MESSAGE_ENUM servertype, QuickVarList varlist)
    {
        ResetRoomAllPlayerInfo();
        teamList.Clear();
        long roomid = varlist.GetLong(1);
        for (int i = 2; i < varlist.Length; i += 5)
        {
            long guid       = varlist.GetLong(i);
            string name     = varlist.GetString(i + 1);
            int rolekey     = varlist.GetInt(i + 2);
            int level       = varlist.GetInt(i + 3);
            int type        = varlist.GetInt(i + 4);

            TeamPlayerInfo info = new TeamPlayerInfo(guid, name, rolekey, level, type);
            teamList.Add(info);
        }

        RefreshRoomId(roomid);
        RefreshAllPlayerInfo();
    }
    private void QuitRoomResultCallback(SERVER_CUSTOM_MESSAGE_ENUM type, QuickVarList varlist)
    {
        //退出房间，关闭面板
        PanelManager.ClosePanel("TeamPanel");
    }

    /// <summary>
    /// IsEnableStartBtn runs before the loop because it also sets IsLocalLeader, which
    /// RefreshPlayer reads for the kick buttons.
    /// </summary>
    private void RefreshAllPlayerInfo()
    {
        if (IsEnableStartBtn())
        {
            SetActive(manifest.startbtn.gameObject, true);
        }
        else
        {
            SetActive(manifest.startbtn.gameObject, false);
        }

        for (int i = 0; i < teamList.Count; i++)
        {
            RefreshPlayer(i, teamList[i]);
        }
    }

    private void RefreshRoomId(long id)
    {
        SetText(manifest.roomid, id);
    }

    /// <summary>
    /// Slots past roomlist's child count and players whose role key has no config are skipped,
    /// leaving that slot blank. Slot children are found by the names icon, level, name, kickout and
    /// leader.
    /// </summary>
    private void RefreshPlayer(int index, TeamPlayerInfo info)
    {
        if (index > manifest.roomlistTra.childCount - 1)
        {
            return;
        }
        RoleKeyCfg cfg = roleLoader.GetConfig(info.rolekey);
        if (cfg == null)
        {
            return;
        }
        Transform tran = manifest.roomlistTra.GetChild(index);
        SImage icon = tran.Find("icon").GetComponent<SImage>();
        SetActive(icon.gameObject, true);
        icon.SetSpriteName(cfg.Photo);

        Text level = tran.Find("level").GetComponent<Text>();
        SetText(level, string.Format(GetLanguageText("level"), info.level));

        Text name = tran.Find("name").GetComponent<Text>();
        SetText(name, info.name);

        Transform kickout = tran.Find("kickout");
        Transform leader = tran.Find("leader");
        if (info.posttype == (int)PostType.pos_leader)
        {
            SetActive(kickout.gameObject, false);
            SetActive(leader.gameObject, true);
        }
        else
        {
            if (IsLocalLeader)
            {
                SetActive(kickout.gameObject, true);
                SetActive(leader.gameObject, false);
            }
            else
            {
                SetActive(kickout.gameObject, false);
                SetActive(leader.gameObject, false);
            }
        }
    }

    private bool IsSelfLeader(TeamPlayerInfo info)
    {
        // Matches the local player's RGuid property against the guid, and also requires the leader
        // post.
        long self = NetObjectManager.MainPlayer.GetPropLong("RGuid");
        if (info.posttype == (int)PostType.pos_leader && info.guid == self)
        {
            return true;
        }
        return false;
    }

    private bool IsEnableStartBtn()
    {
        foreach (var p in teamList)
        {
            if (IsSelfLeader(p))
            {
                IsLocalLeader = true;
                return true;
            }
        }

        IsLocalLeader = false;
        return false;
    }

    /// <summary>
    /// Blanks every slot, not only those with players, so slots past teamList's end end up empty.
    /// </summary>
    private void ResetRoomAllPlayerInfo()
    {
        for (int i = 0; i < manifest.roomlistTra.childCount; i++)
        {
            Transform tran = manifest.roomlistTra.GetChild(i);
            ResetPlayerInfo(tran);
        }
    }

    /// <summary>
    /// Hides the icon, kick and leader marks and clears both texts.
    /// </summary>
    private void ResetPlayerInfo(Transform t)
    {
        SetActive(t.Find("icon").gameObject, false);

        Text level = t.Find("level").GetComponent<Text>();
        SetText(level, string.Empty);

        Text name = t.Find("name").GetComponent<Text>();
        SetText(name, string.Empty);

        Transform kickout = t.Find("kickout");
        SetActive(kickout.gameObject, false);

        Transform leader = t.Find("leader");
        SetActive(leader.gameObject, false);
    }

    public void StartGame(EventTriggerType type, GameObject go)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ROOM_START);
    }

    public void ExitRoomClick(EventTriggerType type, GameObject go)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUIT_ROOM);
        // Closes at once without waiting for the quit result; QuitRoomResultCallback closes it too
        // when that result comes.
        PanelManager.ClosePanel("TeamPanel");
    }

    /// <summary>
    /// The slot comes from the last character of the button parent's name, counted from 1: a parent
    /// named Item3 gives index 2. The name must end in a single digit, or int.Parse throws, so this
    /// covers at most nine slots.
    /// </summary>
    public void KickOutCLick(EventTriggerType type , GameObject go)
    {
        string name = go.transform.parent.name;
        int index = int.Parse(name.Substring(name.Length - 1)) - 1;
        if(index > teamList.Count - 1)
        {
            return;
        }
        TeamPlayerInfo info = teamList[index];
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_KICK_MEMBER, info.guid);
        // The slots are redrawn from the list at once, so each slot's kick button acts on the member
        // it shows; the server's refresh redraws them again.
        teamList.Remove(info);
        ResetRoomAllPlayerInfo();
        RefreshAllPlayerInfo();
    }

    public void OpenWorldChatPanel(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("NewChatUIPanel");
    }
}
