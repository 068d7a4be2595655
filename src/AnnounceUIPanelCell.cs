/*
 * Row view for the announcement list: Init reads the manifest that binds the title Text, and
 * SetTitle writes into it, so Init must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnounceUIPanelCellManifest
{
    [UIManifestComment("title")]
    public Text title;

}
public class AnnounceUIPanelCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(AnnounceUIPanelCellManifest))]
    public string paneldata;

    AnnounceUIPanelCellManifest manifest;

    public override void Init()
    {
        this.manifest = this.ReadManifest<AnnounceUIPanelCellManifest>(this.paneldata);
    }

    public void SetTitle(string title)
    {
        this.manifest.title.text = title;
    }
}
