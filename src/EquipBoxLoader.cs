/*
 * Builds two lookups from the same rows: the box by EquipType, and the EquipType by Pos.
 */
using System.Collections.Generic;
using UnityEngine;

//tolua_struct
public class EquipBoxLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<EquipBox>("equipbox", OnReadRow);
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    private void OnReadRow(EquipBox row)
    {
        m_data[row.EquipType] = row;
        // If two types share a Pos, the later one is the one kept in typePosDic.
        typePosDic[row.Pos] = row.EquipType;
    }

    public EquipBox GetConfigInfo(string EquipType)
    {
        EquipBox info;
        m_data.TryGetValue(EquipType, out info);
        return info;
    }

    public string GetEquipTypeString(int pos)
    {
        string equipType = "";
        // TryGetValue overwrites the initial value, so an unknown pos returns null.
        typePosDic.TryGetValue(pos,out equipType);
        return equipType;
    }


    private Dictionary<string, EquipBox> m_data = new Dictionary<string, EquipBox>();
    private Dictionary<int, string> typePosDic = new Dictionary<int, string>();
}
