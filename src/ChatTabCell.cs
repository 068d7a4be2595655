/*
 * Tab cell for the chat channel list, whose manifest is read from paneldata in Init. The name,
 * background sprite and close-button accessors all go through that manifest, so Init has to come
 * first.
 */
using UnityEngine;

public class ChatTabCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ChatTabCellManifest))]
    public string paneldata;
    private ChatTabCellManifest manifest;
    public override void Init()
    {
        manifest = this.ReadManifest<ChatTabCellManifest>(paneldata);
    }
    public override void Reset()
    {
        base.Reset();
    }
    public ChatTabCellManifest Manifest
    {
        get
        {
            return manifest;
        }
    }

    public void SetName(string name)
    {
        manifest.name.text = name;
    }

    public string GetName()
    {
        return manifest.name.text;
    }

    public void SetBgImage(string name)
    {
        manifest.m_bg.SetSpriteName(name);
    }

    /// <summary>
    /// Only deactivates the close button; nothing in the cell turns it back on.
    /// </summary>
    public void HideClosebtn()
    {
        manifest.close.gameObject.SetActive(false);
    }
}
