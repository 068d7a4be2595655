/*
 * Groups the widgets of one list cell: an icon image, name, level and description texts, and add,
 * remove and chat button listeners. Each field carries a manifest attribute naming its key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FriendControlCellManifest
{
    [UIManifestCommentAttribute("icon")]
    public SImage icon;
    [UIManifestCommentAttribute("name")]
    public Text name;
    [UIManifestCommentAttribute("level")]
    public Text level;
    [UIManifestCommentAttribute("desc")]
    public Text desc;
    [UIManifestCommentAttribute("addbtn")]
    public TriggerListener addbtn;
    [UIManifestCommentAttribute("removebtn")]
    public TriggerListener removebtn;
    [UIManifestCommentAttribute("chatbtn")]
    public TriggerListener chatbtn;
}
