/*
 * World chat panel that sends the typed line on the Scene channel and shows the Scene chat history
 * in a ChatControl list. Register hooks the input field's value changes and the ChatData game
 * event. Each accepted event replaces the local reference with ChatModuleManager's current Scene
 * list and adds one row, which the control draws through OnChatItem. Sending is refused for empty
 * input or while the player's silence time is still in the future.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldChatUIPanelManifest
{
    [UIManifestComment("chatcontrol")]
    public ChatControl chatcontrol;
    [UIManifestComment("input")]
    public InputField inputField;

    [UIManifestComment("inputtext")]
    public Text inputtext;

}
public class WorldChatUIPanel : UIBase
{

    [UIComponentManifest(typeof(WorldChatUIPanelManifest))]
    public string paneldata;
    private WorldChatUIPanelManifest manifest;

    /// <summary>
    /// Null until the first Scene ChatData event; rows read from it by index.
    /// </summary>
    List<ChatData> integrated;

    StringBuilder m_chatStringCache = new StringBuilder();

    /// <summary>
    /// Input length limit, in characters, checked by ChangeInput.
    /// </summary>
    int maxNum = 25;
    protected override void Init()
    {
        this.manifest = this.ReadManifest<WorldChatUIPanelManifest>(this.paneldata);
        this.manifest.chatcontrol.totalCount = 0;
        this.manifest.chatcontrol.ItemShowHandler = OnChatItem;
    }

    void ChangeInput(string msg)
    {
        // Longer input only shows a warning: the field text is not changed here, and the formatted
        // display text is not updated.
        if (msg.Length > this.maxNum)
        {
            GameItemUtil.ShowSystemMessage(base.GetLanguageText("system_chat"));
            return;
        }
        // Moves the caret to the end, and the display Text shows ChatModuleManager's formatted
        // version of the input.
        this.manifest.inputField.caretPosition = msg.Length;
        this.manifest.inputtext.text = MonoBehaviourSingleton<ChatModuleManager>.Instance.FormatSpecial(msg);
    }

    public void SendMessage(EventTriggerType type, GameObject go)
    {
        if (string.IsNullOrEmpty(manifest.inputField.text))
        {
            GameItemUtil.ShowSystemMessage(GetLanguageText("system_chatnull"));
            return;
        }

        // SilentTm is a long that ServerTimeManager converts to a date; a silence end later than
        // the current server time blocks sending and is shown as "yyyy-MM-dd HH:mm:ss".
        var time = NetObjectManager.MainPlayer.GetPropLong("SilentTm", 0);


        var currTime = ServerTimeManager.GetCurrDateTime();
        var playerSilentTime = ServerTimeManager.ConvertLongToDateTime(time);


        if (playerSilentTime > currTime)
        {
            GameItemUtil.ShowSystemMessageByLanguage("system_92002089", playerSilentTime.ToString("yyyy-MM-dd HH:mm:ss"));
            return;
        }


        // Layout: channel Scene (the one OnChatData accepts), int 0, trimmed text. The list is
        // disposed at the end of the block, so it must not be kept past this call.
        using (QuickVarList qVarlist = QuickVarList.Get())
        {
            qVarlist.AddInt32((int)CHAT_CHANNEL.Scene);
            qVarlist.AddInt32(0);
            qVarlist.AddString(manifest.inputField.text.Trim());
            ChatModuleManager.SendToServerChat(qVarlist);
        }
        // Cleared only after a send goes out, so a refused message stays in the field.
        this.manifest.inputField.text = "";
    }

    protected override void OnStart()
    {
      
    }

    protected override void Register()
    {
        this.manifest.inputField.onValueChanged.AddListener(ChangeInput);
        GameEventManager.RegisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    protected override void UnRegister()
    {
        this.manifest.inputField.onValueChanged.RemoveListener(ChangeInput);
        GameEventManager.UnregisterEvent(GameEventTypes.ChatData, OnChatData);
    }

    void OnChatData(GameEventTypes eventType, QuickVarList args)
    {
        // Events whose channel is not Scene are ignored. Accepted ones re-read the list from
        // ChatModuleManager and add one row.
        if (args.GetInt(0) != (int)CHAT_CHANNEL.Scene)
        {
            return;
        }
        integrated = ChatModuleManager.GetSceneChatData();

        // Add grows the control by one row.
        this.manifest.chatcontrol.Add();
    }

    void OnChatItem(LoopViewPoolCell item, int index)
    {

        ChatInCityCell ChatItem = item as ChatInCityCell;
        ChatItem.Reset();
        // The shared builder is emptied for each row.
        m_chatStringCache.Length = 0;
        // Rows outside the list, or whose entry is null, are hidden instead of filled.
        if ((index >= 0 && index < integrated.Count))
        {
            var chatData = integrated[index];
            if (chatData == null)
            {
                SetObjectActive(item.gameObject, false);
                return;
            }
            ChatItem.SetChatData(chatData);

            ChatItem.SetName(chatData.speakerName + ":");
            ChatItem.SetContent(chatData.text);
            // Rebuilt after the name and content are set, so the row's size matches the new text.
            ChatItem.LayoutRebuild();
        }
        else
        {
            SetObjectActive(item.gameObject, false);
        }




    }
}
