/*
 * Groups the UI references of a system message panel: three system transforms, a scrolling tip
 * banner with its text, and a paid chat bullet with rich text, player name, left button, masked
 * image and end position.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMessagePanelManifest
{
    [UIManifestComment("system1")]
    public Transform system1;
    [UIManifestComment("system2")]
    public Transform system2;
    [UIManifestComment("system3")]
    public Transform system3;

    //消息一
    [UIManifestComment("滚屏")]
    public RectTransform m_tips;
    /// <summary>
    /// Shares its label with m_tipsText; this field holds the text's RectTransform, that one its
    /// Text component.
    /// </summary>
    [UIManifestComment("滚屏文字")]
    public RectTransform m_tipsTextTransform;
    [UIManifestComment("滚屏文字")]
    public Text m_tipsText;

    //消息2 弹幕
    [UIManifestComment("弹幕")]
    public Transform paidChatTrans;
    [UIManifestComment("弹幕文字")]
    public UGUIRichText paidChatText;
    [UIManifestComment("弹幕玩家名")]
    public Text nameText;
    [UIManifestComment("弹幕左")]
    public Transform leftBtn;
    [UIManifestComment("遮罩内")]
    public Transform maskImage_n;
    [UIManifestComment("终点")]
    public Transform endPos;

    [UIManifestComment("system")]
    public Transform system;
}
