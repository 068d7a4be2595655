using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row cell for the city chat list; instances are pooled and reused, so per-message state must be
/// cleared in Reset.
/// </summary>
public class ChatInCityCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ChatInCityCellManifest))]
    public string paneldata;

    private ChatData _chatdata;
    
    private ChatInCityCellManifest manifest;

    /// <summary>
    /// The view's own name colour, shown for every speaker but the local player.
    /// </summary>
    private Color m_nameColor;

    public override void Init()
    {
        manifest = ReadManifest<ChatInCityCellManifest>(paneldata);
        m_nameColor = manifest.name.color;
    }

    public ChatInCityCellManifest Manifest
    {
        get { return manifest; }
    }

    public override void Reset()
    {
        // Drops the message reference so a recycled cell cannot match the previous speaker in
        // SetName.
        _chatdata = null;
    }

    public void LayoutRebuild()
    {
        // Forces layout now so the row's size reflects the new text in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(cacheRectTransform);
    }

    public void SetName(string name)
    {
        // Compared with the speaker of the bound message; call SetChatData first or the name
        // takes the view's colour.
        string playerName = NetObjectManager.MainPlayer.GetPropString("Name","");
        if (_chatdata != null && _chatdata.speakerName.Equals(playerName))
        {
            //发送者
            manifest.name.color = Color.green;
        }
        else
        {
            manifest.name.color = m_nameColor;
        }
        manifest.name.text = name;
    }

    public void SetContent(string content)
    {
        manifest.content.text = content;
    }

    public void SetChatData(ChatData data)
    {
        _chatdata = data;
    }
}
