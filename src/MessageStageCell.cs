/*
 * Shows one attachment in MessagePanel's horizontal view. SetInfo sets the icon sprite by name and
 * the count text. Reset clears only the count, so the old sprite stays until the next SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageStageCellManifest
{
    [UIManifestCommentAttribute("icon")]
    public SImage icon;
    [UIManifestCommentAttribute("num")]
    public Text num;
}

public class MessageStageCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(MessageStageCellManifest))]
    public string paneldata;
    MessageStageCellManifest manifest = null;

    public override void Init()
    {
        manifest = ReadManifest<MessageStageCellManifest>(paneldata);
    }

    public override void Reset()
    {
        base.Reset();
        manifest.num.text = string.Empty;
    }

    public void SetInfo(string icon,string num)
    {
        manifest.icon.SetSpriteName(icon);
        manifest.num.text = num;
    }
}
