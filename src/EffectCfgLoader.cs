/*
 * Maps effect rows by ID, with a later row of the same ID replacing the earlier one. GetConfig
 * returns null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectCfgLoader : ConfigLoaderBase
{
	protected override void OnLoad()
	{
		ReadBinary<EffectCfg>("effect_cfg", OnReadRow);
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	private void OnReadRow(EffectCfg row)
	{
		m_data[row.ID] = row;
	}

	public EffectCfg GetConfig(int id)
	{
		EffectCfg cfg;
		m_data.TryGetValue(id, out cfg);
		return cfg;
	}

	private Dictionary <int, EffectCfg> m_data = new Dictionary<int, EffectCfg>();
}
