/*
 * Shows a friend's name and level and lets the player send that friend a chat message. Init binds
 * the UI fields from the serialized paneldata before OnStart fills them from Data.
 * SendMessageClick toggles the input area that Send reads from, sends, and then hides again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AddFriendPanelManifest
{
    [UIManifestComment("name")]
    public Text name;

    [UIManifestComment("level")]
    public Text level;

    [UIManifestComment("inputfield")]
    public InputField inputfield;

    [UIManifestComment("inputtra")]
    public Transform inputtra;
}
public class AddFriendPanel : UIBase {

    [UIComponentManifest(typeof(AddFriendPanelManifest))]
    public string paneldata;
    AddFriendPanelManifest manifest;

    /// <summary>
    /// Filled from Data index 0 in OnStart and sent by Send as the recipient. It stays empty when
    /// the panel opens without Data.
    /// </summary>
    string friendName = string.Empty;

    //==== ui comp ====
    protected override void Init()
    {
        manifest = this.ReadManifest<AddFriendPanelManifest>(paneldata);
    }
    //初始化设置
    protected override void OnStart()
    {
        if (this.Data != null)
        {
            friendName = this.Data.GetString(0);
            int level = this.Data.GetInt(1);
            SetText(manifest.name, friendName);
            SetText(manifest.level, level.ToString());
        }     
        // The input area starts hidden whether or not Data was given.
        SetActive(manifest.inputtra.gameObject, false);
    }

    #region click
    public void AddFriendClick(EventTriggerType type,GameObject go)
    {
    }

    public void SendMessageClick(EventTriggerType type, GameObject go)
    {
        // Flips the input area's current visibility, so a second click hides it again.
        bool show = !manifest.inputtra.gameObject.activeSelf;
        SetActive(manifest.inputtra.gameObject, show);
    }

    public void Send(EventTriggerType type, GameObject go)
    {
        if (string.IsNullOrEmpty(manifest.inputfield.text))
        {
            return;
        }

        // Parameters are added in a fixed order: the two integers, the trimmed message, then the
        // recipient name. The using block disposes the list after SendToServerChat.
        using (QuickVarList param = QuickVarList.Get())
        {
            param.AddInt32(3);
            param.AddInt32(0);

            param.AddString(manifest.inputfield.text.Trim());
            param.AddString(friendName);
            ChatModuleManager.SendToServerChat(param);
        }

        //清空对话栏
        manifest.inputfield.text = string.Empty;
        SetActive(manifest.inputtra.gameObject, false);
    }

    public void CloseClick(EventTriggerType type, GameObject go)
    {       
        PanelManager.ClosePanel("AddFriendPanel", true);
    }

    #endregion
}
