/*
 * Caches equipment rows by ID for GetValue, GetKeys and GetData. It also holds a wing lookup
 * nested by rank and then profession, plus a four-level accessory map. OnUnload empties all three
 * maps.
 */
using System.Collections.Generic;
using UnityEngine;

//tolua_struct

public class EquipMainCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<EquipMainCfg>("equip_main_cfg", OnReadRow);
    }
    
    private void OnReadRow(EquipMainCfg row)
    {
        // A repeated ID replaces the earlier row; this handler fills only m_data.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
        m_Wingdata.Clear();
        m_Accdata.Clear();
    }

    public EquipMainCfg GetValue(int key)
    {
        EquipMainCfg cfg = null;
        m_data.TryGetValue(key, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    //根据翅膀阶级和职业得到其配置
    public EquipMainCfg GetWingCfgByRankAndProf(int rank, int prof)
    {
        // Both levels are checked, so a missing rank, or a missing profession under a known rank,
        // yields null instead of an exception.
        if(m_Wingdata.ContainsKey(rank) && m_Wingdata[rank].ContainsKey(prof))
        {
            return m_Wingdata[rank][prof];
        }
        return null;
    }
    public Dictionary<int, EquipMainCfg> GetData()
    {
        return m_data;
    }

    private Dictionary<int, EquipMainCfg> m_data = new Dictionary<int, EquipMainCfg>();
    //翅膀配置缓存(rankID，需求职业，item对应的EquipMainCfg)
    private Dictionary<int, Dictionary<int, EquipMainCfg>> m_Wingdata = new Dictionary<int, Dictionary<int, EquipMainCfg>>();
    //饰品属性 (disID(饰品列表的ID，对应加成的ID），卡槽ID（1~4），阶级ID，Profession(适合的职业))
    private Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, EquipMainCfg>>>> m_Accdata = new Dictionary<int, Dictionary<int, Dictionary<int, Dictionary<int, EquipMainCfg>>>>();


}
