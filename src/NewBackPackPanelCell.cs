using UnityEngine;

public class NewBackPackPanelCellManifest
{
    [UIManifestComment("icon")]
    public SImage icon;
}

/// <summary>
/// One cell of the bag grid: the icon of the item in its tool view slot; an empty slot hides it all.
/// </summary>
public class NewBackPackPanelCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(NewBackPackPanelCellManifest))]
    public string paneldata;
    NewBackPackPanelCellManifest manifest;

    public override void Init()
    {
        manifest = ReadManifest<NewBackPackPanelCellManifest>(paneldata);
    }

    public override void Reset()
    {
        base.Reset();
        HideOrShowAll(true);
    }

    /// <summary>
    /// Shows or hides every child of the cell.
    /// </summary>
    public void HideOrShowAll(bool show)
    {
        foreach (Transform child in cacheTransform)
            child.gameObject.SetActive(show);
    }

    public void SetIcon(NetObject item)
    {
        manifest.icon.SetSpriteName(item.GetPropString("Photo", ""));
    }
}
