/*
 * Holds the references HobbyPanel reads through ReadManifest. These are the gold and diamond
 * labels it rewrites, the TriggerListener buttons whose transforms Init binds to press handlers,
 * the RenderRotation used by ShowPlayer, and two SimpleTweens played by JoinTweenPlay and
 * StartTweenPlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HobbyPanelManifest
{
    [UIManifestComment("gold")]
    public Text gold;

    [UIManifestComment("diamond")]
    public Text diamond;

    [UIManifestComment("startbtn")]
    public TriggerListener startBtn;

    [UIManifestComment("joinbtn")]
    public TriggerListener joinBtn;

    [UIManifestComment("creatbtn")]
    public TriggerListener creatBtn;

    [UIManifestComment("setting")]
    public TriggerListener setting;

    [UIManifestComment("mail")]
    public TriggerListener mail;

    [UIManifestComment("help")]
    public TriggerListener help;

    [UIManifestComment("cup")]
    public TriggerListener cup;

    [UIManifestComment("shop")]
    public TriggerListener shop;

    [UIManifestComment("free")]
    public TriggerListener free;

    [UIManifestComment("sign")]
    public TriggerListener sign;

    [UIManifestComment("bag")]
    public TriggerListener bag;

    [UIManifestComment("renderrotation")]
    public RenderRotation renderrotation;

    /// <summary>
    /// ShakeGift rotates this button's transform every 3 seconds while the lobby's gift loop runs.
    /// </summary>
    [UIManifestComment("首冲奖励")]
    public TriggerListener firstPay;

    [UIManifestComment("jointween")]
    public SimpleTween jointween;

    [UIManifestComment("starttween")]
    public SimpleTween starttween;
}
