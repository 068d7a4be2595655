/*
 * Lets the player type a room number of up to four digits on an on-screen keypad and send it as a
 * join request. On the server's reply the panel opens TeamPanel and closes itself. NumClick
 * appends a digit, CancleClick deletes the last one, and SureClick parses the digits into a long
 * for the request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class JoinRoomPanelManifest
{
    [UIManifestComment("roomname")]
    public Text roomname;
}

public class JoinRoomPanel : UIBase
{
    [UIComponentManifest(typeof(JoinRoomPanelManifest))]
    public string paneldata = null;
    JoinRoomPanelManifest manifest = null;
    //房间名字
    string m_currentRoomName = string.Empty;
    //最大数量
    const int maxnum=4;
    //界面初始化
    protected override void Init()
    {
        manifest = this.ReadManifest<JoinRoomPanelManifest>(paneldata);
    }
    //界面显示显示时调用
    protected override void OnStart()
    {
        m_currentRoomName = string.Empty;
        SetText(manifest.roomname,m_currentRoomName);
    }
    //注册网络通讯协议
    protected override void Register()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_JOIN_ROOM_RESULT, JoinRoomResultCallback);
    }
    //取消注册网络通讯协议
    protected override void UnRegister()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_JOIN_ROOM_RESULT, JoinRoomResultCallback);
    }

    /// <summary>
    /// 加入房间结果回调
    /// </summary>
    /// <param name="servertype"></param>
    void JoinRoomResultCallback(SERVER_CUSTOM_MESSAGE_ENUM type, QuickVarList varlist)
    {
        using (QuickVarList list = QuickVarList.Get())
        {
            long guid = varlist.GetLong(1);
            list.AddLong(guid);
            // After the guid in slot 1, members come in 5-slot records (rguid, name, count, level,
            // state) starting at slot 2; a reply of Length 12 gives two records, at 2 and 7.
            for (int i = 2; i < varlist.Length; i += 5)
            {
                long rguid = varlist.GetLong(i);
                string rName = varlist.GetString(i + 1);
                int count = varlist.GetInt(i + 2);
                int level = varlist.GetInt(i + 3);
                int state = varlist.GetInt(i + 4);
                list.AddLong(rguid);
                list.AddString(rName);
                list.AddInt(count);
                list.AddInt(level);
                list.AddInt(state);
            }
            // The list is disposed when the using block ends, just after both panel calls return.
            PanelManager.OpenPanel("TeamPanel", UILAYER.NORMAL, list);
            PanelManager.ClosePanel("JoinRoomPanel", true);
        }
    }
    /// <summary>
    /// 确定按钮
    /// </summary>
    public void SureClick(EventTriggerType type, GameObject go)
    {
        if (m_currentRoomName == string.Empty)
        {
            return;
        }
        // Only digits reach m_currentRoomName, so the parse sees 1 to 4 digits; leading zeros
        // vanish, so "0042" becomes 42.
        long roomid = long.Parse(m_currentRoomName);
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_ROOM, roomid);
    }
    /// <summary>
    /// 回退一位
    /// </summary>
    public void CancleClick(EventTriggerType type, GameObject go)
    {
        if (m_currentRoomName.Length > 0)
        {
            m_currentRoomName = m_currentRoomName.Remove(m_currentRoomName.Length - 1);
            SetText(manifest.roomname, m_currentRoomName);
        }
    }
    /// <summary>
    /// 0-9数字
    /// </summary>
    public void NumClick(EventTriggerType type, GameObject go)
    {
        //切割字符串，获取最后一位，拼到名字后面
        int number = int.Parse(go.name.Substring(go.name.Length - 1));
        // The digit comes from the last character of the pressed object's name, so a name ending
        // in 7 appends 7, and a name not ending in a digit makes int.Parse throw; a fifth digit is
        // refused here.
        if (m_currentRoomName.TrimEnd().Length >= maxnum)
        {
            return;
        }
        m_currentRoomName += number;
        SetText(manifest.roomname, m_currentRoomName);
    }
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void CloseClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("JoinRoomPanel",true);
    }
}
