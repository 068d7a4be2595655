/*
 * Fills one shop row from a price config entry and turns a click on it into the matching request.
 * SetItemInfo may hide the row instead of filling it; otherwise it stores the entry, which Buy
 * later reads through Cfg to choose between a remove-ads message, a gold exchange, a video ad or a
 * diamond purchase. Reset clears the stored entry.
 */
using System.Globalization;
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
/// 这个是宝石界面的item，动态加载产品
/// </summary>
public partial class BuyDiamondPanelCCell : LoopViewPoolCell
{
    [UIComponentManifest(typeof(BuyDiamondPanelCCellManifest))]
    public string paneldata;
    private BuyDiamondPanelCCellManifest manifest;
    /// <summary>
    /// Set only when SetItemInfo gets past its hide checks; Buy dereferences it through Cfg.
    /// </summary>
    private DiamonPriceCfg m_cfg;
    /// <summary>
    /// Holds the text written to the num label, such as "+100", or empty.
    /// </summary>
    private string price;
    private int id;

    public override void Init()
    {
        base.Init();
        this.manifest = this.ReadManifest<BuyDiamondPanelCCellManifest>(this.paneldata);
    }
    public override void Reset()
    {
        base.Reset();
        m_cfg = null;
    }
    public DiamonPriceCfg Cfg
    {
        get {
            return m_cfg;         
        }
    }
    public void SetItemInfo(DiamonPriceCfg cfg)
    {
        if(cfg==null)
        {
            return;
        }
        // 测试阶段的修改，仅仅是显示购买去广告
        if (cfg.Price != "free" && cfg.Type=="Diamond")  {
            // Paid diamond entries hide the whole row; free ones are shown.
            this.gameObject.SetActive(false);
            return;
        }
        // Once the player owns the remove-ads product, its gold coin row is hidden;
        // BuyDiamondPanel redraws the list when that flag turns to 1.
        if (cfg.ProductId == "IAD" && cfg.Type == "GoldCoin" && NetObjectManager.MainPlayer.GetPropInt("HasBuyIAD", 0) == 1)
        {
            this.gameObject.SetActive(false);
            return;
        }
        m_cfg = cfg;
        // A Num of 0 leaves the label blank instead of showing "+0".
        if (cfg.Num != 0)
        {
            Debug.Log("类型为:" + cfg.Type);
            manifest.num.text = "+" + cfg.Num;
        }
        else
            manifest.num.text = "";
        SetDesc(manifest.price,cfg.Price);
        SetDesc(manifest.desc, cfg.Desc);
        manifest.icon.SetSpriteName(cfg.Photo);
        //----将尺寸转成[x,y]模式——

        string photoSize=cfg.Size;
        // Size is "width,height", parsed with the invariant culture, so "120.5,80" gives (120.5,
        // 80) whatever the device locale.
        float x =float.Parse(photoSize.Split(',')[0], CultureInfo.InvariantCulture);
        float y =float.Parse(photoSize.Split(',')[1], CultureInfo.InvariantCulture);
        manifest.icon.GetComponent<RectTransform>().sizeDelta = new Vector2(x,y);
        // HasFlag 0 hides the badge; 1 and 2 show it with a red or purple sprite and FlagText; any
        // other value leaves the badge as it was.
        if (cfg.HasFlag==0)
        {
            manifest.flag.gameObject.SetActive(false);
        }
        else if(cfg.HasFlag==1)
        {
            manifest.flag.gameObject.SetActive(true);
            manifest.flag.SetSpriteName("shop_label_red");
            manifest.flag.transform.GetChild(0).GetComponent<Text>().text = cfg.FlagText;
        }
        else if (cfg.HasFlag == 2)
        {
            manifest.flag.gameObject.SetActive(true);
            manifest.flag.SetSpriteName("shop_label_purple");
            manifest.flag.transform.GetChild(0).GetComponent<Text>().text = cfg.FlagText;
        }
        price=manifest.num.text;
        id = cfg.ID;
    }
    /// <summary>
    /// 为item的描述设定文本
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="msg"></param>
    private void SetDesc(Text desc, string msg)
    {

        // The text goes through UITextParse as language text; a label without that component is
        // left unchanged.
        UITextParse parseTxt = desc.GetComponent<UITextParse>();
        if (parseTxt == null)
            return;        
        parseTxt.SetLangText(msg);
    }




    public void Buy()
    {
        // 购买去广告权限
        if (Cfg.ProductId == "IAD") {
            // The remove-ads message is sent and the method goes on. ProductId "IAD" is not empty,
            // so the gold exchange branch is skipped, but a free price would then also play a
            // video ad.
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REMOVE_IAD, Cfg.ID);
            Debug.Log("购买去广告权限");
        }
        Debug.Log("进入购买的方法");
        // Gold coin entries with no product id are exchanged on the server by config id, and the
        // method stops here.
        if (Cfg.Type == "GoldCoin" && Cfg.ProductId=="")
        {
            Debug.Log("购买类型为Gold"+Cfg.ID);
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_EXCHANGE_GOLD_COIN, Cfg.ID);
            return;
        }
        else if (Cfg.Price == "free")
        {
            Debug.Log("播放广告");
            ADManager.VideoAD();
            return;
        }
        // Paid diamonds send a purchase request with the id saved by SetItemInfo and record price,
        // product id and name in CongZiParams. Price must parse as an invariant-culture number:
        // "6.99" gives 6.99f.
        if (Cfg.Type == "Diamond" && Cfg.Price != "free")
        {
            Debug.Log("商品id为:" +id);
            HobbyPanel.ExtrasParams(Cfg.ProductId);
            NetworkManager.SendBuyDiamondsRequest(id);
            CongZiParams.price = float.Parse(Cfg.Price, CultureInfo.InvariantCulture);
            CongZiParams.ProductId = Cfg.ProductId;
            CongZiParams.ProductName = Cfg.ProductId;
        }
    }
}
