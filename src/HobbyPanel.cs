/*
 * Runs the lobby screen: Init binds every button to a press handler, OnStart fills the gold and
 * diamond labels from the main player and starts the gift-shake loop, and Register/UnRegister
 * attach and detach the server and property callbacks. Button handlers either open another panel
 * or send a create-room or join-world request. The server's answers arrive in CreatRoomCallback
 * and MatchBeginCallback, which repack the reply into a new list and open TeamPanel or MatchPanel
 * with it. Diamond gains open PrizePanel and pulse the diamond label. The role name and id cached
 * in OnStart are read later by the static ExtrasParams.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class HobbyPanel : UIBase
{   
    /// <summary>
    /// Static so the static ExtrasParams can read it; empty until OnStart copies the player's Name.
    /// </summary>
    static private string roleName = string.Empty;
    static private string extrasParams = string.Empty;

    [UIComponentManifest(typeof(HobbyPanelManifest))]
    public string paneldata = null;
    HobbyPanelManifest manifest = null;
    NetObject m_player;
    VideoAdCfgLoader VideoAdCfgLoader;
    int lastDiamondCount;             //上一次钻石数量
    int diamondGain;           //钻石增加数量

    /// <summary>
    /// Role id cached by OnStart from RGuid; stays 0 before that, and ExtrasParams writes it as
    /// role_id.
    /// </summary>
    static private long guid;
    static public float CountDown { get; private set; }

    //初始化
    protected override void Init()
    {
        VideoAdCfgLoader = ConfigManager.Get<VideoAdCfgLoader>();
        manifest = ReadManifest<HobbyPanelManifest>(paneldata);
        m_player = NetObjectManager.MainPlayer;
        // Every button fires on PointerDown, so a handler runs as soon as the press starts, not on
        // release.
        SetButton(manifest.startBtn.transform, EventTriggerType.PointerDown, StartMathchPlayer);
        SetButton(manifest.joinBtn.transform, EventTriggerType.PointerDown, JoinTeam);
        SetButton(manifest.creatBtn.transform, EventTriggerType.PointerDown, CreatTeam);
        SetButton(manifest.help.transform, EventTriggerType.PointerDown, HelpClick);
        SetButton(manifest.mail.transform, EventTriggerType.PointerDown, MailClick);
        SetButton(manifest.setting.transform, EventTriggerType.PointerDown, SettingClick);
        SetButton(manifest.cup.transform, EventTriggerType.PointerDown, CupClick);
        SetButton(manifest.shop.transform, EventTriggerType.PointerDown, ShopClick);
        SetButton(manifest.free.transform, EventTriggerType.PointerDown, FreeClick);
        SetButton(manifest.bag.transform, EventTriggerType.PointerDown, BagClick);
        SetButton(manifest.sign.transform, EventTriggerType.PointerDown, SignClick);
        SetButton(manifest.firstPay.transform, EventTriggerType.PointerDown, FirstPay);
    }

    protected override void OnStart()
    {
        //金币
        int _goldcount = m_player.GetPropInt("GoldCoin", 0);
        manifest.gold.text = _goldcount.ToString();
        //钻石
        int diamondCount = m_player.GetPropInt("Diamonds", 0);
        // Seeds the baseline that PropertyChange subtracts from, so the first diamond update
        // counts only the real gain, not the whole balance.
        lastDiamondCount = diamondCount;
        manifest.diamond.text = diamondCount.ToString();

        roleName = m_player.GetPropString("Name", "");
        guid = m_player.GetPropLong("RGuid", 0);
        // The loop never ends on its own; Unity stops it only when this object is deactivated or
        // destroyed.
        StartCoroutine(Gift());
    }

    //注册网络回调
    protected override void Register()
    {
        base.Register();
        // Each registration has a matching removal in UnRegister; keep the two lists paired or a
        // handler stays bound after the panel goes.
        m_player.RegisterPropertyChange(PropertyChange);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CREATE_ROOM_RESULT, CreatRoomCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_BEGIN, MatchBeginCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_RECHARGE_BILL, GetOrderNo);
    }

    protected override void UnRegister()
    {
        base.UnRegister();
        m_player.UnregisterPropertyChange(PropertyChange);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CREATE_ROOM_RESULT, CreatRoomCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_BEGIN, MatchBeginCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_RECHARGE_BILL, GetOrderNo);
    }
    //////////////////////网络回调///////////////////////////////
    //创建房间回调
    void CreatRoomCallback(SERVER_CUSTOM_MESSAGE_ENUM servertype, QuickVarList varlist)
    {
        // Server slots 1 to 6 (guid, rguid, name, count, level, state) are copied to slots 0 to 5,
        // the same layout JoinRoomPanel sends to TeamPanel for a single member record.
        QuickVarList list = QuickVarList.Get();
        long guid = varlist.GetLong(1);
        long rguid = varlist.GetLong(2);
        string rName = varlist.GetString(3);
        int count = varlist.GetInt(4);
        int level = varlist.GetInt(5);
        int state = varlist.GetInt(6);
        list.AddLong(guid);
        list.AddLong(rguid);
        list.Add(rName);
        list.Add(count);
        list.Add(level);
        list.Add(state);
        PanelManager.OpenPanel("TeamPanel", UILAYER.NORMAL, list);
    }

    //开始匹配回调
    void MatchBeginCallback(SERVER_CUSTOM_MESSAGE_ENUM type, QuickVarList varlist)
    {
        // Slots 1 to 3 are moved to slots 0 to 2 because MatchPanel.OnStart reads its Data from
        // index 0.
        QuickVarList list = QuickVarList.Get();
        int realCount = varlist.GetInt(1);
        int count = varlist.GetInt(2);
        int time = varlist.GetInt(3);
        list.AddInt(realCount);
        list.AddInt(count);
        list.AddInt(time);
        PanelManager.OpenPanel("MatchPanel", UILAYER.NORMAL, list);
    }

    //属性改变回调
    void PropertyChange(NetObject netObj, string propName, Variant oldVal, Variant newVal)
    {
        // Only GoldCoin and Diamonds are handled and other properties are ignored; the value is
        // re-read from m_player instead of taken from newVal.
        if (propName == "GoldCoin")
        {
            int gold = m_player.GetPropInt("GoldCoin", 0);
            manifest.gold.text = gold.ToString();
        }
        else if (propName == "Diamonds")
        {
            int diamondCount = m_player.GetPropInt("Diamonds", 0);
            // Delta is taken before the baseline moves: 100 to 150 gives 50. PrizePanel opens for a
            // gain only; a drop (diamonds spent) shows no prize.
            diamondGain = diamondCount - lastDiamondCount;
            if (diamondGain > 0)
                PanelManager.OpenPanel("PrizePanel", UILAYER.HIGH, diamondGain);
            lastDiamondCount = diamondCount;
            manifest.diamond.text = diamondCount.ToString();
            ShakeFont();
        }
    }
    /////////////////////////////////////////////////////////////

    //展示玩家模型
    void ShowPlayer()
    {
        RenderObject renderObject = RenderTextureManager.RenderPlayerEntity(m_player);
        manifest.renderrotation.SetRenderObject(renderObject);
    }

    //开始匹配
    void StartMathchPlayer(EventTriggerType type, GameObject go)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_JOIN_WORLD);
    }

    //加入房间
    void JoinTeam(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("JoinRoomPanel");
    }

    //创建房间
    void CreatTeam(EventTriggerType type, GameObject go)
    {
        Debug.Log("创建房间...");
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CREATE_ROOM);
    }

    //设置
    void SettingClick(EventTriggerType type, GameObject go)
    {
        using (QuickVarList list = QuickVarList.Get())
        {
            list.AddBool(false);
            // The list is disposed when the using block ends, right after OpenPanel returns.
            PanelManager.OpenPanel("SettingPanel", UILAYER.NORMAL, list);
        }
    }

    //邮件
    void MailClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("MessagePanel");
    }

    //排行榜
    void CupClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("RankListPanel");
    }

    //商城
    void ShopClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("NewShopPanel");
    }

    //帮助
    void HelpClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("HelpPanel");
    }

    //免费视频广告
    void FreeClick(EventTriggerType type, GameObject go)
    {
        ADManager.VideoAD();
    }

    //签到
    void SignClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("SingInPanel");
    }

    //背包
    void BagClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("BagPanel");
    }

    //购买钻石
    public void BuyDiamondsClick(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("BuyDiamondPanel", UILAYER.NORMAL, 1);
    }

    //购买金币
    public void BuyGoldCoinCLick(EventTriggerType type, GameObject go)
    {
        // Opens the same panel as BuyDiamondsClick; the last argument is 0 here and 1 there.
        PanelManager.OpenPanel("BuyDiamondPanel", UILAYER.NORMAL, 0);
    }

    //首冲奖励
    public void FirstPay(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("FirstBuyPanel");
    }

    ///////////////////////////////系统充值///////////////////////////////
    //充值数量的抖动
    public void ShakeFont()
    {
        // Grows the label to double size over 0.8 s; Shake waits the same 0.8 s before shrinking
        // it back, so one change gives a 1.6 s pulse.
        manifest.diamond.transform.DOScale(2, 0.8f);
        StartCoroutine(Shake());
    }

    /// <summary> 充值数量抖动 </summary>
    public IEnumerator Shake()
    {
        yield return new WaitForSeconds(0.8f);
        manifest.diamond.transform.DOScale(1, 0.8f);
    }

    //首冲礼物自动抖动
    public void ShakeGift()
    {
        // The shake lasts 3 s, the same as the wait in Gift, so the shakes run back to back.
        manifest.firstPay.GetComponent<Transform>().DOShakeRotation(3, 20, 10);
    }

    //定时抖动首冲礼物
    private IEnumerator Gift()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            ShakeGift();
        }
    }

    /// <summary>
    /// Reply to a recharge bill request: the order number is in slot 1 and is passed on to
    /// ChongZiDiamond.
    /// </summary>
    public void GetOrderNo(SERVER_CUSTOM_MESSAGE_ENUM servertype, QuickVarList varlist)
    {
        Debug.Log("收到订单号响应");
        string orderNo = varlist.GetString(1);
        Debug.Log("订单号:" + orderNo);
        ChongZiDiamond(orderNo);
    }

    //透传参数
    public static void ExtrasParams(string productId)
    {
        string serverId = User.server.sid;

        // Example: server id s1, guid 42, role name R and product p9 give
        // "server_id,s1;role_id,42;role_name,R;product_id,p9;". If OnStart has not run yet,
        // role_name is empty and role_id is 0. Each call overwrites the stored string.
        extrasParams = string.Format("server_id,{0};role_id,{1};role_name,{2};product_id,{3};", serverId, guid, roleName, productId);
        Debug.Log("透传参数为:" + extrasParams);
    }

    //请求订单号
    public void ChongZiDiamond(string _orderNo)
    {
    }

    /////////////////////////////////////////////////////////////

    public void JoinTweenPlay()
    {
        manifest.jointween.Play();
    }

    public void StartTweenPlay()
    {
        manifest.starttween.Play();
    }
}

/// <summary>
/// Product id, name and price are held as static fields, so the whole program shares one set.
/// </summary>
public class CongZiParams
{
    public static string ProductId;
    public static string ProductName;
    public static float price;
}
