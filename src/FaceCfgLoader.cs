/*
 * Maps face rows by ID, returns null for unknown ids, and can copy all rows into a list.
 */
using System.Collections.Generic;
using UnityEngine;
public class FaceCfgLoader : ConfigLoaderBase
{
	protected override void OnLoad()
	{
		ReadBinary<FaceCfg>("face_cfg", OnReadRow);
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	private void OnReadRow(FaceCfg row)
	{
		m_data[row.ID] = row;
	}

	public FaceCfg GetConfig(int id)
	{
		FaceCfg cfg;
		m_data.TryGetValue(id, out cfg);
		return cfg;
	}

	public List<FaceCfg> GetDataList()
	{
		// Each call builds a new list in the dictionary's enumeration order, so callers may change
		// it without touching the cache.
		List<FaceCfg> list = new List<FaceCfg> ();
		Dictionary<int ,FaceCfg>.Enumerator enumerator=m_data.GetEnumerator ();
		while(enumerator.MoveNext ()){
			list.Add (enumerator.Current.Value);
		}
		return list;
	}

	private Dictionary <int, FaceCfg> m_data = new Dictionary<int, FaceCfg>();
}
