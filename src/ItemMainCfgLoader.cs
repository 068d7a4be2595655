using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

//tolua_struct
public class ItemMainCfgLoader : ConfigLoaderBase
{

	protected override void OnLoad()
	{
		ReadBinary<ItemMainCfg>("item_main_cfg", OnReadRow);
	}

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// A repeated ID overwrites the earlier row.
    /// </summary>
    private void OnReadRow(ItemMainCfg row)
    {
        m_data[row.ID] = row;
    }


    public ItemMainCfg GetValue(int item_id)
    {
        ItemMainCfg cfg = null;
        m_data.TryGetValue(item_id, out cfg);
        return cfg;
    }
    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int ,ItemMainCfg> GetData()
    {
        return m_data;
    }


	private Dictionary <int, ItemMainCfg> m_data = new Dictionary<int, ItemMainCfg>();
}
