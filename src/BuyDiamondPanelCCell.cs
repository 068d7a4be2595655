using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuyDiamondPanelCCellManifest
{
    [UIManifestComment("num")]
    public Text num;
    [UIManifestComment("price")]
    public Text price;
    [UIManifestComment("desc")]
    public Text desc;
    [UIManifestComment("icon")]
    public SImage icon;
    [UIManifestComment("flag")]
    public SImage flag;
}
/// <summary>
/// Row view found as a child of a NewShopCell. Init must run before SetItemInfo.
/// </summary>
public class BuyDiamondPanelCCell : DoubleButtonCell
{
    public string paneldata;
    private BuyDiamondPanelCCellManifest manifest;

    public override void Init()
    {
        base.Init();
        this.manifest = this.ReadManifest<BuyDiamondPanelCCellManifest>(this.paneldata);
    }

    /// <summary>
    /// Fills the row with the config's count and description text.
    /// </summary>
    public void SetItemInfo(DiamonPriceCfg diamond)
    {
        SetText(this.manifest.num, diamond.num);


        SetText(this.manifest.desc, diamond.descstr);
    }
}
