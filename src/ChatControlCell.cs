/*
 * Row cell for the chat list, whose icon, message text and name are resolved from the paneldata
 * string in Init. SetMsg and SetName write into that manifest, so they need Init to have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatControlCellManifest
{
    [UIManifestComment(@"icon")]
    public Image icon;
    [UIManifestComment(@"content")]
    public Text content;
    [UIManifestComment(@"name")]
    public Text name;
}
public class ChatControlCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(ChatControlCellManifest))]
    public string paneldata;
    private ChatControlCellManifest manifest;

    /// <summary>
    /// Fills manifest; until this runs, Manifest returns null and the setters would dereference
    /// null.
    /// </summary>
    public override void Init()
    {
        manifest = this.ReadManifest<ChatControlCellManifest>(paneldata);
    }

    public ChatControlCellManifest Manifest
    {
        get
        {
            return manifest;
        }
    }

    public override void Reset()
    {
        base.Reset();
    }

	public void SetMsg(string msg)
	{
        manifest.content.text = msg;
	}

    public void SetName(string name)
    {
        manifest.name.text = name;
    }

}
