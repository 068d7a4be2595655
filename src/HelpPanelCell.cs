/*
 * Shows one help entry. The icon sprite is set directly, while name and desc are passed as
 * language keys to SetLangText on each Text's UITextParse.
 */
using UnityEngine;
using UnityEngine.UI;
public class HelpPanelCellManifest
{
    [UIManifestComment("icon")]
    public SImage icon;
    [UIManifestComment("name")]
    public Text name;
    [UIManifestComment("desc")]
    public Text desc;
}
public class HelpPanelCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(HelpPanelCellManifest))]
    public string paneldata;
    HelpPanelCellManifest manifest;
    public override void Init()
    {
        manifest = ReadManifest<HelpPanelCellManifest>(paneldata);
    }

    public void SetHelpInfo(string icon,string name,string desc)
    {
        manifest.icon.SetSpriteName(icon);
        SetDesc(manifest.name, name);
        SetDesc(manifest.desc, desc);
    }

    private void SetDesc(Text text,string desc)
    {
        UITextParse parse = text.GetComponent<UITextParse>();
        // A Text without UITextParse keeps its old content.
        if (parse == null)
            return;
        parse.SetLangText(desc);
    }
}
