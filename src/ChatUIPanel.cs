/*
 * Chat window that binds three pooled lists to callbacks: chat messages, channel tabs and
 * emoticons. The tab list holds the configured channels first, followed by one tab per
 * private-chat partner. Switching channel or partner reloads m_chatList from ChatModuleManager and
 * resumes the message list, while chat events and system messages for the current channel append
 * to it. Sending packs the channel, the text and, for private chat, the partner name, and is
 * blocked while the player is muted. Closing plays the content tween in reverse and closes the
 * panel when it finishes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;


public class ChatUIPanleManifest
{
    [UIManifestComment(@"chatcontrol")]
    public ChatControl chatcontrol;
    [UIManifestComment(@"promit")]
    public Transform Promit;
    [UIManifestComment(@"input")]
    public Transform InputObj;
    [UIManifestComment(@"danmu")]
    public UGUIRichText richText;
    [UIManifestComment(@"inputtext")]
    public InputField chatInput;
    [UIManifestComment(@"richttext")]
    public UGUIRichText inputText;
    [UIManifestComment(@"tabview")]
    public ChatControl tabView;
    [UIManifestComment(@"faceView")]
    public LoopVerticalScrollView faceView;
    [UIManifestComment(@"chatframe")]
    public Transform chatframe;
    [UIManifestComment(@"faceBtn")]
    public TriggerListener m_faceBtn;
    [UIManifestComment(@"factTrans")]
    public Transform faceTrans;
    [UIManifestComment(@"tabPool")]
    public LoopViewPool tabPool;
    [UIManifestComment(@"tabContent")]
    public RectTransform tabTrans;
    [UIManifestComment(@"simpletween")]
    public SimpleTween contentTween;
}   
public class ChatUIPanel : UIBase
{
    [UIComponentManifest(typeof(ChatUIPanleManifest))]
    public string paneldata;
    private ChatUIPanleManifest manifest;


    /// <summary>
    /// Starting at None lets the ChangeChatChannel call in OnStart get past its same-channel check
    /// for any other channel.
    /// </summary>
    private CHAT_CHANNEL _chatType = CHAT_CHANNEL.None;
    /// <summary>
    /// Messages of the current channel or partner; ChatItemShow treats the list's data index as the
    /// position in this list.
    /// </summary>
    private List<ChatData> m_chatList = new List<ChatData>();
    private ChatChannelCfgLoader m_chatChannelCfgLoader = ConfigManager.Get<ChatChannelCfgLoader>();

    /// <summary>
    /// Configured channel ids; they take tab indices 0 to Count - 1, and private-chat tabs follow
    /// them.
    /// </summary>
    private List<int> m_chatTabList = new List<int>();
    
    public float wait_time = 5;

    private NetObject mainPlayer;
    /// <summary>
    /// Tab index that RemoveSelfChat removes; indices that belong to configured channels are
    /// refused.
    /// </summary>
    private int m_deleteIndex;
    private float move_time;
    /// <summary>
    /// Maximum input length, enforced both when typing and when an emoticon is inserted.
    /// </summary>
    public int wordLimit = 40;
    private int worldLimitLevel = 90;

    private List<FaceCfg> m_faceList = new List<FaceCfg>();
    //脸表情配置
    private FaceCfgLoader m_faceCfgLoader = ConfigManager.Get<FaceCfgLoader>();

    /// <summary>
    /// Upper limit on private-chat partners; AddSelfChat ignores new names once it is reached.
    /// </summary>
    public int MaxNum = 10;

    /// <summary>
    /// Private-chat partner names; entry i is shown on tab index m_chatTabList.Count + i.
    /// </summary>
    private List<string> selfChatNameList = new List<string> ();
    /// <summary>
    /// Partner whose messages are currently loaded, compared with m_selectName to decide whether a
    /// private-chat switch needs a reload.
    /// </summary>
    private string m_curSelfChatName = string.Empty;
    private string m_selectName = string.Empty;
    private bool paidChatShown;
    /// <summary>
    /// Item handlers are assigned before any Resume because Resume calls them straight away; the
    /// emoticon list is filled here from its config.
    /// </summary>
    protected override void Init()
    {
        manifest = this.ReadManifest<ChatUIPanleManifest>(paneldata);
        manifest.chatcontrol.ItemShowHandler = ChatItemShow;
        manifest.chatcontrol.totalCount = 0;
        mainPlayer = NetObjectManager.MainPlayer;

        manifest.tabView.totalCount = 0;
        manifest.tabView.ItemShowHandler = OnTabScrollViewCallback;

        manifest.faceView.totalCount = 0;
        manifest.faceView.ItemShowHandler = OnFaceScrollViewCallback;
        m_faceList = m_faceCfgLoader.GetDataList();
        manifest.faceView.Resume(m_faceList.Count);
    }

    protected override void OnStart()
    {
        // The channel list must be loaded before tabView.Resume so that the tab callback can tell
        // channel tabs from private-chat tabs.
        m_chatTabList = m_chatChannelCfgLoader.GetChannels(1);

        CHAT_CHANNEL openType = CHAT_CHANNEL.System;
        // Data carrying exactly one value selects the opening channel; otherwise the panel opens
        // on System.
        if (Data != null && Data.Length == 1)
        {
            openType = (CHAT_CHANNEL)Data.GetInt(0);
        }
        ChangeChatChannel(openType);

        // Resume creates the channel tabs, and InitAllSelfChatName then appends one tab per saved
        // partner through Add.
        manifest.tabView.Resume(m_chatTabList.Count);
        InitAllSelfChatName();
    }

    public void OnCloseClick (EventTriggerType type, GameObject go)
    {
        manifest.contentTween.ReversePlay();
    }
	private void InitAllSelfChatName()
	{
        selfChatNameList.Clear();
        selfChatNameList = MonoBehaviourSingleton<ChatModuleManager>.Instance.GetAllSelfChatName();
        for (int i = 0; i < selfChatNameList.Count; i++)
        {
            manifest.tabView.Add();
        }
	}
    /// <summary>
    /// The TriggerListener check ensures each pooled cell registers its click handler only once, no
    /// matter how often it is reused.
    /// </summary>
    private void OnFaceScrollViewCallback(LoopViewPoolCell item, int index)
    {
        FaceCell cell = (FaceCell)item;
        if(cell.GetComponent<TriggerListener>()==null)
        {
            cell.gameObject.AddComponent<TriggerListener>();
            SetButton(cell.transform, EventTriggerType.PointerClick, OnFaceCellClick);
        }
        cell.Reset();
        cell.SetFaceInfo(m_faceList[index]);
        SetPhoto(cell.cellmanifest.faceImg, m_faceList[index].Photo);
    }

    /// <summary>
    /// Example: with 4 configured channels, index 5 maps to selfChatIndex 1 and shows the second
    /// partner's name; indices 0 to 3 show the localized channel name.
    /// </summary>
    private void OnTabScrollViewCallback(LoopViewPoolCell item, int index)
    {
        ChatTabCell cell = (ChatTabCell)item;
        
        bool isSelfChat = index >= m_chatTabList.Count;
        int type = -1;
        if (isSelfChat)
        {
            int selfChatIndex = index - m_chatTabList.Count;
            // A tab index with no matching partner leaves the cell as it was.
            if(selfChatIndex >= selfChatNameList.Count) return;
            string name = selfChatNameList[selfChatIndex];

            cell.SetName(name);
            type = (int)CHAT_CHANNEL.Secret;
        }
        else 
        {
            type = m_chatTabList[index];
            string text = GetLanguageText(((CHAT_CHANNEL)type).ToString());
            SetText(cell.Manifest.name, text);
        }
        
    }
    /// <summary>
    /// Opens the input frame only when it is hidden and shows the emoticon panel with it.
    /// </summary>
    public void OnIncreaseClick (EventTriggerType type, GameObject go)
    {
        if(!manifest.chatframe.gameObject.activeSelf)
        {
            SetActive(manifest.chatframe.gameObject, true);
            OnEmoticonClick(EventTriggerType.PointerClick, null);
        }
    }
    public void OnEmoticonClick  (EventTriggerType type, GameObject go)
    {
        SetObjectActive(manifest.faceTrans.gameObject, true);
    }
    public void OnFaceCellClick(EventTriggerType type, GameObject go)
    {
        var cell = go.GetComponent<FaceCell>();
        if(cell == null) return;

        string text = manifest.chatInput.text;
        // Example: with wordLimit 40, a 38-character input and a 3-character face flag give 41, so
        // the insertion is refused and a message is shown.
        if(text.Length + cell.Info.flag.Length > wordLimit)
        {
            GameItemUtil.ShowSystemMessageByLanguage("system_92002121", new string[0]);
            return; 
        }
        manifest.chatInput.text = text + cell.Info.flag;
    }

    public void OnCloseIncreaseClick  (EventTriggerType type, GameObject go)
    {
        if(manifest.chatframe.gameObject.activeSelf)
        {
            SetActive(manifest.chatframe.gameObject, false);
        }
    }
   
    /// <summary>
    /// Checks the mute first: SilentTm is converted to a time, and if that time is still in the
    /// future, the end of the mute is shown and nothing is sent.
    /// </summary>
    public void OnSendServerCustom  (EventTriggerType type, GameObject go)
    {
        bool isSecretChat = _chatType == CHAT_CHANNEL.Secret;
        
        long silentTm = mainPlayer.GetPropLong( "SilentTm", 0 );
        DateTime currentTime = ServerTimeManager.GetCurrDateTime();
        DateTime benTime = ServerTimeManager.ConvertLongToDateTime(silentTm);
        if ( benTime > currentTime )
        {
            GameItemUtil.ShowSystemMessageByLanguage( "system_92002089",new string[]{ benTime.ToString("yyyy-MM-dd HH:mm:ss") } );
            return;
        }
        using (QuickVarList varList = QuickVarList.Get())
        {
            // Payload order is the channel, 0, the trimmed text, and, for private chat only, the
            // partner name.
            varList.AddInt32((int)_chatType);
            varList.AddInt32(0);
            varList.AddString(manifest.chatInput.text.Trim());
            if (isSecretChat) varList.AddString(m_selectName);
            
            ChatModuleManager.SendToServerChat(varList);
        }
        // The input is cleared only after a send, not when the mute blocks it.
        manifest.chatInput.text = "";
    }

    /// <summary>
    /// Reset comes first so a reused cell keeps nothing from its previous message; indices beyond
    /// m_chatList hide the cell.
    /// </summary>
    private void ChatItemShow(LoopViewPoolCell item, int index)
    {
        ChatContentCell cell = (ChatContentCell)item;
        cell.Reset();
        if (index >= m_chatList.Count)
        {
            item.gameObject.SetActive(false);
            return;
        }
        ChatData chatData = m_chatList[index];
        // The speaker value picks which child layout of the content cell shows this message.
        ChatControlCell chatcell = cell.GetChild<ChatControlCell>((int)chatData.speaker);
        if(chatcell.Manifest.icon.GetComponent<TriggerListener>()==null)
        {
            chatcell.Manifest.icon.gameObject.AddComponent<TriggerListener>();
            SetButton(chatcell.Manifest.icon.transform, EventTriggerType.PointerClick, IconClick);
        }

        chatcell.SetName(chatData.speakerName);
        // Voice messages get no text, so the message field keeps whatever Reset left in it.
        if(!chatData.isVoice)
        {
		    chatcell.SetMsg(chatData.text);
        }
        // The layout is rebuilt after the text is set so the cell height matches the new content.
        cell.LayoutRebuild();
    }
    /// <summary>
    /// In private chat the switch is skipped only when both the channel and the partner are
    /// unchanged; for other channels an unchanged channel is enough.
    /// </summary>
    private void ChangeChatChannel(CHAT_CHANNEL channel)
    {
        if(_chatType == CHAT_CHANNEL.Secret)
        {
            if(_chatType == channel && m_curSelfChatName == m_selectName) return;
        }
        else
        {
            if (_chatType == channel) return;
        }
        
        bool isSecretChat = channel == CHAT_CHANNEL.Secret;
        // System, TeamInfo and Paid are read-only: the input is hidden and a fixed prompt is shown
        // in its place.
        bool isFixText = channel == CHAT_CHANNEL.System || channel == CHAT_CHANNEL.TeamInfo || channel == CHAT_CHANNEL.Paid;
        if(isFixText)
        {
            manifest.Promit.GetComponent<Text>().text = GameItemUtil.GetLanguage("system_ui_00");
        }
        
        manifest.InputObj.gameObject.SetActive(!isFixText);
        manifest.Promit.gameObject.SetActive(isFixText);
        
        _chatType = channel;
        m_curSelfChatName = m_selectName;

        // Private chat loads the selected partner's history; other channels load by channel id,
        // and Resume rebuilds the list from the new count.
        if(isSecretChat)
            m_chatList = ChatModuleManager.GetSecretChatData(m_selectName);
        else
            m_chatList = ChatModuleManager.GetChatData((int)_chatType);

        manifest.chatcontrol.Resume(m_chatList.Count);
    }

    /// <summary>
    /// Switches to a partner's history directly, setting _chatType without the checks in
    /// ChangeChatChannel and showing both the input and the prompt.
    /// </summary>
    private void ChangeSelfChat(string name)
    {
        _chatType = CHAT_CHANNEL.Secret;
        
        manifest.InputObj.gameObject.SetActive(true);
        manifest.Promit.gameObject.SetActive(true);
        
        m_chatList = ChatModuleManager.GetSecretChatData(name);
        manifest.chatcontrol.Resume(m_chatList.Count);
    }
    
    protected override void OnUpdate()
    {
        UpdateStatus();

    }

    private void UpdateStatus()
    {
    }

    /// <summary>
    /// Every subscription here is removed in UnRegister, and the two lists must be kept in step.
    /// </summary>
    protected override void Register()
    {
        GameEventManager.RegisterEvent(GameEventTypes.ChatData, OnChatData);
        GameEventManager.RegisterEvent(GameEventTypes.SystemMessage, OnGetSystemMessage);
        manifest.contentTween.onFinish.AddListener(OnComplete);
        manifest.chatInput.onValueChanged.AddListener(OnValueChanged);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, OnServerChat);
    }

    /// <summary>
    /// Only the reverse run started by OnCloseClick closes the panel; a forward run that finishes
    /// leaves it open.
    /// </summary>
    void OnComplete()
    {
        if(manifest.contentTween.reverse)
        {
            PanelManager.ClosePanel(transform.name,true);
        } 
    }

    /// <summary>
    /// Only area messages are handled; string slots 1 and 3 are formatted into the banner text.
    /// </summary>
    private void OnServerChat(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        if (varList.ReadInt32(0) != (int)RECOG_MSG_ITEM.RECOG_MSG2CLIENT_AREA)
        {
            return;
        }
        string head = varList.ReadString(1);
        string giftname = varList.ReadString(3);
        manifest.richText.text = GameItemUtil.GetLanguageThenFormat("text_paidchat_1", new string[] { head, giftname });
        paidChatShown = true;
    }

    /// <summary>
    /// The chat cell sits three parents above the clicked icon; clicking your own name does
    /// nothing, and otherwise the partner gets a tab if they lack one and is opened.
    /// </summary>
    public void IconClick(EventTriggerType type, GameObject go)
	{
        var cell = go.transform.parent.parent.parent.GetComponent<ChatControlCell>();
        if (cell == null) return;

        string targetName = cell.Manifest.name.text;
        string mainPlayerName = NetObjectManager.MainPlayer.GetPropString("Name", "");
        if(targetName == mainPlayerName) return;

        if(!selfChatNameList.Contains(targetName)) AddSelfChat(targetName);
        
        m_selectName = targetName;
        ChangeChatChannel(CHAT_CHANNEL.Secret);
	}

    protected override void UnRegister()
    {
        GameEventManager.UnregisterEvent(GameEventTypes.ChatData, OnChatData);
        GameEventManager.UnregisterEvent(GameEventTypes.SystemMessage, OnGetSystemMessage);
        manifest.contentTween.onFinish.RemoveListener(OnComplete);
        manifest.chatInput.onValueChanged.RemoveListener(OnValueChanged);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CHAT, OnServerChat);
    }

    /// <summary>
    /// Text over the limit is truncated; assigning the truncated text raises onValueChanged again,
    /// and that second call moves the caret and refreshes the formatted preview.
    /// </summary>
    private void OnValueChanged(string text)
    {
        if(text.Length > wordLimit)
        {
            manifest.chatInput.text = text.Substring(0,wordLimit);
            GameItemUtil.ShowSystemMessageByLanguage("system_92002121", new string[0]);
            return;
        } 
        manifest.chatInput.caretPosition = text.Length;

        manifest.inputText.text = MonoBehaviourSingleton<ChatModuleManager>.Instance.FormatSpecial(text);
    }
    /// <summary>
    /// Events are ignored while the panel is inactive in the hierarchy.
    /// </summary>
    private void OnChatData(GameEventTypes type, QuickVarList varlist)
    {
        if (!gameObject.activeInHierarchy) return;

        CHAT_CHANNEL channel = (CHAT_CHANNEL)varlist.GetInt(0);
        string name = varlist.GetString(1);
        string mainPlayerName = NetObjectManager.MainPlayer.GetPropString("Name", "");

        //1个自己聊天中聊天最多id=10个，先检测是否有自己聊天的人，没有的话先添加自己聊天,然后切换至自己聊天中 最多聊天人数在这里做一个限制
        if (channel == CHAT_CHANNEL.Secret && !selfChatNameList.Contains(name) && name != mainPlayerName)
        {
            // A private message from a partner with no tab and who is not the player adds a tab
            // and switches to that conversation, which reloads the list instead of appending.
            AddSelfChat(name);
            m_selectName = name;
            ChangeChatChannel(CHAT_CHANNEL.Secret);
            _chatType = channel;
            return;  
        }

        // Messages for other channels are dropped; only the current channel's list grows.
        if (channel != _chatType)
            return;
        
        manifest.chatcontrol.Add();
    }

    /// <summary>
    /// A system message appends a row only when its channel matches the open one.
    /// </summary>
    private void OnGetSystemMessage(GameEventTypes eventType, QuickVarList args)
    {
        int channel = args.GetInt(0);
        if (channel != (int)_chatType) return;
        manifest.chatcontrol.Add();
    }

    /// <summary>
    /// Duplicate names and names beyond MaxNum are ignored; otherwise the new tab is appended after
    /// all existing tabs.
    /// </summary>
    public void AddSelfChat(string name)
    {
        if(selfChatNameList.Contains(name))
        {
            return;
        }
        if(selfChatNameList.Count >= MaxNum) 
        {
            return;
        }
        selfChatNameList.Add(name);
        manifest.tabView.Add();
    }

    /// <summary>
    /// Only indices past the configured channel tabs can be removed; the partner's name and tab go,
    /// which frees a MaxNum slot.
    /// </summary>
    public void RemoveSelfChat()
    {
        if(m_deleteIndex < m_chatTabList.Count) return;
        GameObject child = manifest.tabTrans.GetChild(m_deleteIndex).gameObject;
        if(child == null)
        {
            return;
        }
        manifest.tabPool.PutItem<LoopViewPoolCell>(child);
        // Example: with 4 configured channels, m_deleteIndex 6 removes partner entry 2.
        selfChatNameList.RemoveAt(m_deleteIndex - m_chatTabList.Count);
        manifest.tabView.totalCount--;
    }
}
