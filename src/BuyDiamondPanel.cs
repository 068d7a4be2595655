/*
 * Shop panel with two tabs, gold coin offers and diamond offers, drawn in one horizontal scroll
 * view from the diamond price config. A tab click sets m_type and resizes the scroll view to that
 * list's length. ItemShow then picks the matching child row of each cell and fills it from the
 * list entry at the same index. OnStart can preselect a tab from panel data. A player property
 * listener redraws with the gold list's row count and opens another panel once the remove-ads
 * purchase flag turns to 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class BuyDiamondPanelManifest
{
    [UIManifestComment("loopverticalscrollow")]
    public LoopHorizontalScrollView ScrollView;
    [UIManifestComment("close")]
    public TriggerListener closeBtn;
    [UIManifestComment("tab1")]
    public TriggerListener tabl;
    [UIManifestComment("tab2")]
    public TriggerListener tab2;

}
public class BuyDiamondPanel : UIBase
{
    public enum BuyType 
    {
        GoldCoin,
        Diamond,
    }
    private NetObject m_player;
    [UIComponentManifest(typeof(BuyDiamondPanelManifest))]
    public string paneldata;
    private BuyDiamondPanelManifest manifest;

    private DiamondPriceCfgLoader loader;

    /// <summary>
    /// Chooses which config list and which child row ItemShow uses; set only by TabCLick.
    /// </summary>
    private BuyType m_type;
    protected override void Init()
    {
        this.m_player = NetObjectManager.MainPlayer;
        this.manifest = this.ReadManifest<BuyDiamondPanelManifest>(this.paneldata);
        this.loader = ConfigManager.Get<DiamondPriceCfgLoader>();

        this.manifest.ScrollView.totalCount = 0;
        this.manifest.ScrollView.ItemShowHandler = ItemShow;

        // Only the close button is wired in code; TabCLick is public.
        this.SetButton(this.manifest.closeBtn, EventTriggerType.PointerClick, CloseClick, null);
    }

    protected override void Register()
    {
        this.m_player.RegisterPropertyChange(this.PropertyChange);
    }

    protected override void UnRegister()
    {
        this.m_player.UnregisterPropertyChange(this.PropertyChange);
    }

    private void PropertyChange(NetObject netObj, string propName, Variant oldVal, Variant newVal)
    {
        if(propName == "HasBuyIAD")
        {
            // Reacts only when HasBuyIAD changes and is now 1; redrawing lets the cells hide the
            // remove-ads offer.
            if(this.m_player.GetPropInt("HasBuyIAD",0) == 1)
            {
                Debug.Log("购买成功");
                this.manifest.ScrollView.Resume(this.loader.GetGoldList().Count);
                PanelManager.OpenPanel("GetADSPanel");
            }
        }
    }

    /// <summary>
    /// 委托
    /// </summary>
    private Action<bool> TabCallBack(string panelname)
    {
        // Returns a closure that captures panelname and turns that panel on or off with the
        // selection state.
        return delegate (bool select){
            PanelManager.TurnPanel(panelname, select);
        };
    }

    protected override void OnStart()
    {
        // Panel data of exactly one int chooses the tab: 0 selects tab 1 (gold) and any other
        // value selects tab 2 (diamond). Any other data leaves no tab selected here.
        if(this.Data != null&&this.Data.Length==1)
        {
            if(this.Data.GetInt(0)== 0)
            {
                // A new GameObject only carries the name that TabCLick parses; "tab1" ends in 1.
                var go = new GameObject("tab1");
                this.manifest.tabl.DoSelect();
                this.TabCLick(EventTriggerType.PointerClick,go);
            }
            else
            {
                var go = new GameObject("tab2");
                this.manifest.tab2.DoSelect();
                this.TabCLick(EventTriggerType.PointerClick, go);
            }
        }
    }

    private void ItemShow(LoopViewPoolCell cell,int index)
    {
        var cCell = cell as NewShopCell;
        BuyDiamondPanelCCell itemshow = null;
        DiamonPriceCfg diamond = null;
        switch(this.m_type)
        {
            case BuyType.GoldCoin:
                // Each cell holds both row layouts: child 1 for gold and child 0 for diamonds.
                itemshow = cCell.GetChild<BuyDiamondPanelCCell>(1);
                diamond = this.loader.GetGoldList()[index];
                break;
            case BuyType.Diamond:
                itemshow = cCell.GetChild<BuyDiamondPanelCCell>(0);
                diamond = this.loader.GetDiamondList()[index];
                break;
        }
        itemshow.SetItemInfo(diamond);
    }

    private void CloseClick(EventTriggerType type, GameObject go)
    {
        PanelManager.ClosePanel("BuyDiamondPanel");
    }

    public void TabCLick(EventTriggerType type, GameObject go)
    {
        // The tab number is the last character of the object's name: "tab2" gives 2 and the
        // Diamond list. Names ending in other digits change nothing, and a non-digit makes
        // int.Parse throw.
        var index = int.Parse(go.name.Substring(go.name.Length-1));
        if (index == 1)
        {
            this.m_type = BuyType.GoldCoin;
            this.manifest.ScrollView.Resume(this.loader.GetGoldList().Count);
        }
        else if (index == 2)
        {
            this.m_type = BuyType.Diamond;
            this.manifest.ScrollView.Resume(this.loader.GetDiamondList().Count);
        }
    }
}
