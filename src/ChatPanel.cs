/*
 * GM command console: typed text is sent to the server either as a client GM custom message or as
 * a GM command. Replies arrive as system info messages and are shown in the content text, coloured
 * by outcome. Commands go out through the send button (OnSend) or the Return key (OnUpdate); only
 * the Return path records history. OnUpdate also snaps the scroll view back to the bottom once
 * after each reply.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class ChatPanelManifest
{
    [UIManifestComment("input")]
    public InputField inputtext;
    [UIManifestComment("content")]
    public Text content;

    [UIManifestComment("scrollrect")]
    public ScrollRect m_scrollrect;

}

public class ChatPanel : UIBase
{
    [UIComponentManifest(typeof(ChatPanelManifest))]
    public string paneldata;
    private ChatPanelManifest manifest;
    /// <summary>
    /// Static, so the last 20 commands sent with Return survive closing and reopening the panel.
    /// </summary>
    public static List<string> cacheGM = new List<string>();
    /// <summary>
    /// Set to the history count after each Return send, one past the newest entry.
    /// </summary>
    public static int cacheIndex = -1;

    /// <summary>
    /// While false, the next frame with the view scrolled up snaps it back to the bottom and sets
    /// this true; a reply sets it false again.
    /// </summary>
    bool islock = false;

    float height = 0;
    protected override void Init()
    {
        this.manifest = this.ReadManifest<ChatPanelManifest>(this.paneldata);
        this.height = this.manifest.content.preferredHeight;
    }

    protected override void OnStart()
    {

        this.manifest.inputtext.ActivateInputField();
        this.manifest.m_scrollrect.verticalNormalizedPosition = 0;
    }

    public void OnClose(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel(this.transform.name);
    }

    protected override void Register()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, OnSysInfo);
    }

    protected override void UnRegister()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SYSINFO, OnSysInfo);
    }

    public void OnSend(EventTriggerType type, GameObject go)
    {


        string gm = this.manifest.inputtext.text;

        // Any text containing "@" loses its first character and goes out as a client GM custom
        // message, so "@level 10" becomes "level 10". The exact text "client" is not sent;
        // everything else goes through SendGMCommand.
        if (gm.Contains("@"))
        {
            var shortGm = gm.Substring(1);
            //这里在服务器也有个gm命令
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLIENT_GM, shortGm);
        }
        else if (!gm.Equals("client"))
            NetworkManager.SendGMCommand(gm);

        this.manifest.inputtext.text = string.Empty;
    }

    void OnSysInfo(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Only messages whose int at index 1 is 99 are shown, and the shown text is string 3.
        if (varList.ReadInt32(1) == 99)
        {
            // Clearing first means each reply replaces the previous one.
            this.manifest.content.text = "";
            var data = varList.ReadString(3);
            // Checked in this order, so text containing both "failed" and "succeed" is shown red.
            if (data.Contains("failed"))
            {
                data = string.Format("<color=red>{0}</color>", data);
            }
            else if(data.Contains("succeed"))
            {
                data = string.Format("<color=green>{0}</color>", data);
            }
            if (this.manifest.content.text.Length <= 0)
            {
                this.manifest.content.text = data;
            }
            else
            {
                this.manifest.content.text += Environment.NewLine + data;
            }
            islock = false;
        }
    }

    protected override void OnUpdate()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            string gm = this.manifest.inputtext.text;

            if (gm.Contains("@"))
            {
                var shortGm = gm.Substring(1);
                //这里在服务器也有个gm命令
                NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLIENT_GM, shortGm);
            }
            else if (!gm.Equals("client"))
                NetworkManager.SendGMCommand(gm);

            this.manifest.inputtext.text = "";

            cacheGM.Add(gm);
            // Keeps at most 20 entries by dropping the oldest.
            if (cacheGM.Count > 20) cacheGM.RemoveAt(0);
            cacheIndex = cacheGM.Count;

            this.manifest.inputtext.ActivateInputField();
        }
        // Snaps only when the position is more than 0.01 above the bottom; 0 is the bottom in
        // normalized terms.
        float lastPosValue = this.manifest.m_scrollrect.verticalNormalizedPosition - 0.01f;
        if (!islock && lastPosValue > 0f)
        {
            this.manifest.m_scrollrect.verticalNormalizedPosition = 0f;

            islock = true;
        }

      
        
    }
}
