/*
 * Holds audio rows in a dictionary keyed by ID. OnLoad passes OnReadRow to ReadBinary as the
 * handler for the audio table, and GetConfig returns the matching row or null.
 */
using System.Collections.Generic;
using UnityEngine;

//tolua_struct

public class AudioCfgLoader : ConfigLoaderBase
{
	protected override void OnLoad()
	{
		ReadBinary<AudioCfg>("audio_cfg", OnReadRow);
	}

	protected override void OnUnload()
	{
		m_data.Clear();
	}

	private void OnReadRow(AudioCfg row)
	{
		m_data[row.ID] = row;
	}

	public AudioCfg GetConfig(int id)
	{
		AudioCfg cfg;
		m_data.TryGetValue(id, out cfg);
		return cfg;
	}

	private Dictionary <int, AudioCfg> m_data = new Dictionary<int, AudioCfg>();
}
