// Stand-in for the game server, the lobby's part: the worn equipment (equip view) and the bag (tool view) hold a few items of equip_main_cfg and item_main_cfg.
using System.Collections.Generic;

partial class Session
{
    /// <summary>View, slot, config id, equip type, photo of each item a role has.</summary>
    static readonly object[][] s_items =
    {
        new object[] { E_VIEW_ID_DEF.VIEW_ID_EQUIP, 1, 22001001, "Hat", "icon_equip" },
        new object[] { E_VIEW_ID_DEF.VIEW_ID_EQUIP, 2, 22007001, "Ruby", "icon_ruby" },
        new object[] { E_VIEW_ID_DEF.VIEW_ID_TOOL, 1, 21001001, "", "icon_item" },
        new object[] { E_VIEW_ID_DEF.VIEW_ID_TOOL, 2, 21901001, "", "icon_diamond" },
        new object[] { E_VIEW_ID_DEF.VIEW_ID_TOOL, 3, 21902001, "", "icon_diamond" },
    };
    static long s_lastItem = 50000;

    /// <summary>
    /// [int16 view][int16 slot][int64 id][int32 config][properties] for each item.
    /// </summary>
    void SendViewItems()
    {
        foreach (object[] item in s_items)
        {
            NetSender add = Begin(ProtocolCode.L2C_VIEW_ADD);
            add.WriteInt16((short)(E_VIEW_ID_DEF)item[0]);
            add.WriteInt16((short)(int)item[1]);
            add.WriteInt64(++s_lastItem);
            add.WriteInt32((int)item[2]);
            WriteProps(add, new Dictionary<string, object> { { "EquipType", item[3] }, { "Photo", item[4] } });
            Send(add);
        }
    }
}
