/*
 * Shows the in-city chat list for one selected channel, using data from ChatModuleManager. On
 * start, or when the ChatDatasReady event fires, InitChat loads the Integrated list if the module
 * is ready, and otherwise asks the module to check its data; the event then runs InitChat again.
 * The World and System clicks swap both the list and the highlight, and ChatData events reload the
 * selected channel. Each reload passes the list count to chatcontrol, which calls OnChatItem to
 * fill each visible row from that same list.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CityChatUIPanel : UIBase
{
    [UIComponentManifest(typeof(CityChatUIPanelManifest))]
    public string paneldata;

    private CityChatUIPanelManifest manifest;
    
    /// <summary>
    /// Holds whichever channel's list is selected, not only Integrated. OnChatItem indexes into it,
    /// so it must be replaced before Resume is called with its count.
    /// </summary>
    List<ChatData> integrated = new List<ChatData>();

    private StringBuilder m_chatStringCache = new StringBuilder();

    CHAT_CHANNEL m_selectChannel = CHAT_CHANNEL.None;

    /// <summary>
    /// Index 0 is the highlight for every channel except System, and index 1 is the highlight for
    /// System. ChangeSelect does nothing unless the array has exactly two entries.
    /// </summary>
    public Transform[] selects = new Transform[2];
    
    protected override void Init()
    {
        manifest = ReadManifest<CityChatUIPanelManifest>(paneldata);

        manifest.chatcontrol.ItemShowHandler = OnChatItem;
    }

    protected override void OnStart()
    {
        InitChat();
    }

    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ChatDatasReady, OnChatDatasReady);
        GameEventManager.RegisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ChatDatasReady, OnChatDatasReady);
        GameEventManager.UnregisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    void OnChatDatasReady(GameEventTypes eventType,QuickVarList args)
    {
        InitChat();
    }

    void InitChat()
    {
        if (ChatModuleManager.chatOnReady)
        {
            integrated = ChatModuleManager.GetChatData((int)CHAT_CHANNEL.Integrated);
            m_selectChannel = CHAT_CHANNEL.Integrated;
            manifest.chatcontrol.Resume(integrated.Count);
        }
        else
        {
            ChatModuleManager.InitCheckChatDatas();
        }
    }

    void ChangeChanel(CHAT_CHANNEL channel)
    {
        integrated = ChatModuleManager.GetChatData((int)channel);
        m_selectChannel = channel;
        manifest.chatcontrol.Resume(integrated.Count);
    }

    public void WorldClick(EventTriggerType type, GameObject go)
    {
        ChangeChanel(CHAT_CHANNEL.Integrated);
        ChangeSelect(CHAT_CHANNEL.Integrated);
    }

    void ChangeSelect(CHAT_CHANNEL channel)
    {
        if(selects.Length!=2)
            return;
        if (channel == CHAT_CHANNEL.System)
        {
            SetActive(selects[0].gameObject, false);
            SetActive(selects[1].gameObject, true);
        }
        else
        {
            SetActive(selects[0].gameObject, true);
            SetActive(selects[1].gameObject,false);    
        }
        
    }
    
    public void SystemClick(EventTriggerType type, GameObject go)
    {
        ChangeChanel(CHAT_CHANNEL.System);
        ChangeSelect(CHAT_CHANNEL.System);
    }

    void OnChatData(GameEventTypes eventType, QuickVarList args)
    { 
        int chanel = args.GetInt(0);
        // Messages on the Friend channel never reach this list.
        if(chanel == (int)CHAT_CHANNEL.Friend)
            return;
        string speaker = args.ReadString(1);
        // The list is refreshed only when the check returns true, and it refreshes the selected
        // channel.
        if (ChatModuleManager.CheckChatData(chanel, speaker))
        {
            integrated = ChatModuleManager.GetChatData((int)m_selectChannel);
            manifest.chatcontrol.Resume(integrated.Count);
        }
    }

    void OnChatItem(LoopViewPoolCell item, int index)
    {
        var cell = item as ChatInCityCell;

        // The builder is shared by all rows, so it is emptied before each use.
        m_chatStringCache.Length = 0;
        
        // A row past the end of the list, or one holding a null entry, is hidden instead of
        // filled.
        if (index >= integrated.Count)
        {
            SetObjectActive(item.gameObject, false);
            return;
        }

        ChatData cdata = integrated[index];
        
        if (cdata == null)
        {
            SetObjectActive(item.gameObject, false);
            return;
        }
        
        Text content = cell.Manifest.content;
        m_chatStringCache.Append(cdata.text);
        content.text = m_chatStringCache.ToString();
        
        m_chatStringCache.Length = 0;
        m_chatStringCache.AppendFormat("chat_{0}", (int)cdata.channel);
        // The speaker gets a colon appended, so a speakerName of abc shows as abc:.
        cell.SetName(cdata.speakerName+":");
        cell.LayoutRebuild();
    }

    public void OpenChatUiPanel(EventTriggerType type, GameObject go)
    {
        // Only a default case exists, so every selected channel opens NewChatUIPanel on the World
        // channel.
        switch (m_selectChannel)
        {
            default:
                    PanelManager.OpenPanel("NewChatUIPanel", UILAYER.NORMAL, (int)CHAT_CHANNEL.World);
                    break;
        }
    }
}
