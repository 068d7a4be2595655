/*
 * Draws one day cell of the sign-in list. SetInfo writes the day text, reward icon and count.
 * SetSignState picks the background sprite and shows the signed mark or the can-get mark for a
 * SignState value. The panel calls SetInfo and then SetSignState when it fills the cell, and
 * SetSignState again when a day is claimed.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Label "sign" binds the signed mark to singtra, and label "get" binds the claimable mark to
/// cangettra.
/// </summary>
public class SingInPanelCellManifest
{
    [UIManifestComment("daytext")] public Text daytext;
    [UIManifestComment("icon")] public SImage icon;
    [UIManifestComment("sign")] public Transform singtra;
    [UIManifestComment("get")] public Transform cangettra;
    [UIManifestComment("bg")] public SImage bg;
    [UIManifestComment("num")] public Text num;
}
public class SingInPanelCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(SingInPanelCellManifest))] public string paneldata;
    private SingInPanelCellManifest manifest;

    /// <summary>
    /// The default sprite is used for unavailable and signed days, the selected sprite only for the
    /// claimable day.
    /// </summary>
    private const string defaulticon    = "bg_bg";
    private const string cangeticon     = "bag_bg_Selected";
    public override void Init()
    {
        manifest = ReadManifest<SingInPanelCellManifest>(paneldata);
    }

    /// <summary>
    /// Hides both marks on top of the base reset; the background sprite keeps its last value.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        manifest.singtra.gameObject.SetActive(false);
        manifest.cangettra.gameObject.SetActive(false);
    }

    public void SetInfo(string day, string icon, int num)
    {
        manifest.daytext.text = day;
        manifest.icon.SetSpriteName(icon);
        manifest.num.text = num.ToString();
    }

    /// <summary>
    /// Shows the signed mark and hides the can-get mark; SetSignState sets the background before
    /// calling it.
    /// </summary>
    private void Sign()
    {
        manifest.singtra.gameObject.SetActive(true);
        manifest.cangettra.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Values outside the three handled states reach default and leave the cell unchanged.
    /// </summary>
    public void SetSignState(int state)
    {
        switch (state)
        {
            case (int)SignState.NotSavailable:
                manifest.bg.SetSpriteName(defaulticon);
                manifest.cangettra.gameObject.SetActive(false);
                manifest.singtra.gameObject.SetActive(false);
                break;
            case (int)SignState.CanSign:
                manifest.bg.SetSpriteName(cangeticon);
                manifest.singtra.gameObject.SetActive(false);
                manifest.cangettra.gameObject.SetActive(true);
                break;
            case (int)SignState.Sign:
                manifest.bg.SetSpriteName(defaulticon);
                Sign();
                break;
            default:
                break;
        }
    }
}
