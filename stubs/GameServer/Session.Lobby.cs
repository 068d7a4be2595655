// Stand-in for the game server, the lobby's part: the worn equipment (equip view) and the bag (tool view) hold a few items of equip_main_cfg and item_main_cfg; rewarded and attached items join the bag.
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
    /// [int16 view][int16 slot][int64 id][int32 config][properties] for each item of the role.
    /// </summary>
    void SendViewItems()
    {
        foreach (object[] item in m_role.Items)
        {
            SendViewItem(item);
        }
    }

    void SendViewItem(object[] item)
    {
        NetSender add = Begin(ProtocolCode.L2C_VIEW_ADD);
        add.WriteInt16((short)(E_VIEW_ID_DEF)item[0]);
        add.WriteInt16((short)(int)item[1]);
        add.WriteInt64(++s_lastItem);
        add.WriteInt32((int)item[2]);
        WriteProps(add, new Dictionary<string, object> { { "EquipType", item[3] }, { "Photo", item[4] } });
        Send(add);
    }

    /// <summary>A rewarded or attached item: into the first free slot of the tool view, with the photo of its config above.</summary>
    void AddToolItem(int config)
    {
        int slot = 1;
        while (m_role.Items.Exists(i => (E_VIEW_ID_DEF)i[0] == E_VIEW_ID_DEF.VIEW_ID_TOOL && (int)i[1] == slot))
        {
            slot++;
        }
        object[] item = { E_VIEW_ID_DEF.VIEW_ID_TOOL, slot, config, "", System.Array.Find(s_items, i => (int)i[2] == config)[4] };
        m_role.Items.Add(item);
        SendViewItem(item);
    }
}
