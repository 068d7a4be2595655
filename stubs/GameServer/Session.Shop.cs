// Stand-in for the game server, the shop's part: coin exchange, remove ads, recharge bill (never paid) and the video reward, by the diamond_price_cfg rows.
using System;
using System.Collections.Generic;
using System.IO;
using MsgPack.Serialization;

partial class Session
{
    static List<DiamonPriceCfg> s_prices;
    static int s_lastBill;

    static DiamonPriceCfg FindPrice(Predicate<DiamonPriceCfg> match)
    {
        if (s_prices == null)
        {
            s_prices = ReadTable<DiamonPriceCfg>("diamond_price_cfg");
        }
        return s_prices.Find(match);
    }

    /// <summary>A config table's rows, from its .bytes file beside the program.</summary>
    static List<T> ReadTable<T>(string table)
    {
        using (FileStream file = File.OpenRead(Path.Combine(AppContext.BaseDirectory, table + ".bytes")))
        {
            return MessagePackSerializer.Get<List<T>>().Unpack(file);
        }
    }

    void AddShopProp(string name, int delta)
    {
        SetShopProp(name, (int)m_role.Props[name] + delta);
    }

    /// <summary>Sets the player's int property and sends the change.</summary>
    void SetShopProp(string name, int value)
    {
        m_role.Props[name] = value;
        NetSender sender = Begin(ProtocolCode.L2C_SET_OBJECT_PROPERTY);
        sender.WriteInt64((long)m_role.Props["RGuid"]);
        WriteProps(sender, new Dictionary<string, object> { { name, value } });
        Send(sender);
    }

    /// <summary>[id] of a coin row: Num coins for Price diamonds; refused when the diamonds are short.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_EXCHANGE_GOLD_COIN)]
    void OnExchangeGoldCoin(List<object> args)
    {
        DiamonPriceCfg row = FindPrice(r => r.ID == GameConvert.IntConvert(args[1]) && r.Type == "GoldCoin");
        if (PayDiamonds(row))
        {
            AddShopProp("GoldCoin", row.Num);
        }
    }

    /// <summary>[id] of the remove-ads row: for its Price diamonds; refused when they are short.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_REMOVE_IAD)]
    void OnRemoveIAD(List<object> args)
    {
        DiamonPriceCfg row = FindPrice(r => r.ID == GameConvert.IntConvert(args[1]) && r.ProductId == "IAD");
        if (PayDiamonds(row))
        {
            SetShopProp("HasBuyIAD", 1);
        }
    }

    /// <summary>Takes the row's Price in diamonds; false, and nothing taken, without a row or when the diamonds are short.</summary>
    bool PayDiamonds(DiamonPriceCfg row)
    {
        if (row == null || (int)m_role.Props["Diamonds"] < int.Parse(row.Price))
        {
            return false;
        }
        AddShopProp("Diamonds", -int.Parse(row.Price));
        return true;
    }

    /// <summary>[id]: the bill (order number) only; no payment ever arrives, so nothing is credited.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_GET_RECHARGE_BILL)]
    void OnGetRechargeBill(List<object> args)
    {
        string orderNo = string.Format("{0}-{1}-{2}", m_role.Props["RGuid"], args[1], ++s_lastBill);
        Console.WriteLine("recharge bill {0}: unpaid", orderNo);
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_SEND_RECHARGE_BILL, orderNo);
    }

    /// <summary>A watched video: the free row's Num diamonds.</summary>
    [Answers(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_ADVERT_REWARD)]
    void OnAdvertReward(List<object> args)
    {
        AddShopProp("Diamonds", FindPrice(r => r.Price == "free").Num);
        SendCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GET_ADVERT_REWARD);
    }
}
