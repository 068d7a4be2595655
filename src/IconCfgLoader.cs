/*
 * Maps icon asset names to bundle names. A repeated asset name keeps the later bundle, and
 * GetBundleName returns null for an unknown name.
 */
using System.Collections.Generic;
using UnityEngine;

//tolua_struct

public class IconCfgLoader : ConfigLoaderBase
{
	protected override void OnLoad()
	{
		ReadBinary<IconCfg>("icon_cfg", OnReadRow);
	}

	private void OnReadRow(IconCfg row)
	{
		m_cfg[row.assetName] = row.bundleName;
	}
	protected override void OnUnload()
	{
		m_cfg.Clear();
	}

	public string GetBundleName(string assetName)
	{
		string bundle = null;
		m_cfg.TryGetValue(assetName, out bundle);
		return bundle;
	}
	private Dictionary<string, string> m_cfg = new Dictionary<string, string>();
}
