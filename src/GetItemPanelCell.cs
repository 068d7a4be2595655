/*
 * Displays one received item: an icon, a count text, and a name that GetItemPanel fills through
 * Manifest only for some equipment. Reset clears both texts but leaves the icon, which SetItemInfo
 * replaces on the next fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetItemPanelCellManifest
{
    [UIManifestComment("icon")]
    public SImage icon;
    [UIManifestComment("desc")]
    public Text desc;
    [UIManifestComment("name")]
    public Text name;
}
public class GetItemPanelCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(GetItemPanelCellManifest))]
    public string paneldata;
    GetItemPanelCellManifest manifest;

    public override void Init()
    {
        manifest = ReadManifest<GetItemPanelCellManifest>(paneldata);
    }
    public override void Reset()
    {
        manifest.desc.text = string.Empty;
        manifest.name.text = string.Empty;
    }

    /// <summary>
    /// desc receives the count string passed in by the panel.
    /// </summary>
    public void SetItemInfo(string image, string desc)
    {
        manifest.icon.SetSpriteName(image);
        manifest.desc.text = desc;
    }

    public GetItemPanelCellManifest Manifest
    {
        get
        {
            return manifest;
        }
    }
}
