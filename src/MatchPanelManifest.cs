/*
 * Labels, gear and exit button that MatchPanel updates; xButton is hidden near the countdown's
 * end.
 */
using UnityEngine;
using UnityEngine.UI;


public class MatchPanelManifest
{
    [UIManifestComment("time")]
    public Text time;
    [UIManifestComment("count")]
    public Text count;
    [UIManifestComment("齿轮")]
    public Transform gear;
    [UIManifestComment("关闭按钮")]
    public Transform xButton;
}
