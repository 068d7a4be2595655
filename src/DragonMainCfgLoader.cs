/*
 * Caches dragon rows by ID, and GetConfig returns null for an unknown id. GetKeys and GetData
 * expose the live dictionary, so callers also see OnUnload's clearing.
 */
using System.Collections.Generic;

//tolua_struct
public class DragonMainCfgLoader : ConfigLoaderBase
{
	protected override void OnLoad()
	{
	}
	protected override void OnUnload()
	{
		m_data.Clear();
	}
	private void OnReadRow(DragonMainCfg row)
	{
		m_data [row.ID] = row;
	}
	public DragonMainCfg GetConfig(int id)
	{
		DragonMainCfg cfg = null;
		m_data.TryGetValue(id, out cfg);
		return cfg;
	}

	public IEnumerable<int> GetKeys()
	{
		return m_data.Keys;
	}
	public Dictionary<int, DragonMainCfg> GetData()
	{
		return m_data;
	}

	private Dictionary<int, DragonMainCfg> m_data = new Dictionary<int, DragonMainCfg>();
}
