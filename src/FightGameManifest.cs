/*
 * Holds references to the fight screen's UI parts, with each field carrying a UIManifestComment
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FightGameManifest
{
    [UIManifestComment("goldcoin")] public Text goldcoin;
    [UIManifestComment("hint")] public Transform hint;
    [UIManifestComment("skill")] public Transform skill;
    [UIManifestComment("time")] public Text time;
    [UIManifestComment("jumpicon")] public Transform jumptra;
    [UIManifestComment("power")] public Text power;
    [UIManifestComment("视频广告")] public TriggerListener videoAD;
    /// <summary>
    /// Carries the same hint label as the hint Transform above, but typed as Text.
    /// </summary>
    [UIManifestComment("hint")] public Text  hinttext;
    [UIManifestComment("fubenname")] public Text fubenname;
    [UIManifestComment("BG")] public Transform bg;
    [UIManifestComment("horizontal")] public ChatControl control;
    [UIManifestComment("烟花特效")] public Transform traget;
    [UIManifestComment("witness")] public Transform  witness;
}
