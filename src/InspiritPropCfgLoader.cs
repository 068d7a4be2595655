/*
 * Maps rows by ID, with a later row of the same ID replacing the earlier one. GetCfg checks the
 * key first and returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

//tolua_struct
public class InspiritPropCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
    }
    protected override void OnUnload()
    {
        m_data.Clear();
    }
    private void OnReadRow(InspiritPropCfg row)
    {
        m_data[row.ID] = row;
    }
    public InspiritPropCfg GetCfg(int ID)
    {
        if(m_data.ContainsKey(ID))
        {
            return m_data[ID];
        }
        return null;
    }
    private Dictionary<int, InspiritPropCfg> m_data = new Dictionary<int, InspiritPropCfg>();
}
