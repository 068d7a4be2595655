/*
 * References for the message panel: vertical and horizontal loop scroll views, a hint object and a
 * message display transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessagePanelManifest
{
    [UIManifestComment("vertical")]
    public LoopVerticalScrollView  scrollView;
    [UIManifestComment("hint")]
    public Transform hint;
    [UIManifestComment("showmessage")]
    public Transform showtra;
    [UIManifestComment("horizontal")]
    public LoopHorizontalScrollView horizontalScrollView;
}
