/*
 * Lists help entries from HelpCfgLoader in a vertical loop scroll view, one cell per config index,
 * and closes itself by its panel name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HelpPanelManifest
{
    [UIManifestComment("scroll")]
    public LoopVerticalScrollView ScrollView;
}
public class HelpPanel : UIBase {
    [UIComponentManifest(typeof(HelpPanelManifest))]
    public string paneldata;
    HelpPanelManifest manifest;
    HelpCfgLoader helpLoader;

    int Count;
    protected override void Init()
    {
        manifest = ReadManifest<HelpPanelManifest>(paneldata);
        manifest.ScrollView.totalCount = 0;
        manifest.ScrollView.ItemShowHandler = ItemShow;
        helpLoader = ConfigManager.Get<HelpCfgLoader>();
        // The count is read once at Init, and every showing resumes with that number of rows.
        Count = helpLoader.GetCount();
    }
    protected override void OnStart()
    {
        manifest.ScrollView.Resume(Count, 0);
    }

    void ItemShow(LoopViewPoolCell cell,int index)
    {
        HelpPanelCell item = cell as HelpPanelCell;
        // An index past the count or without a config leaves the pooled cell as it was.
        if (index > Count - 1)
            return;
        var cfg = helpLoader.GetCfgAt(index);
        if (cfg == null)
            return;
        item.SetHelpInfo(cfg.SceneIcon, cfg.SceneName, cfg.SceneDesc);
    }

    public void CloseClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("HelpPanel", true);
    }
}
