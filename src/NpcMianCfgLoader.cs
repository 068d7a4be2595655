/*
 * Reads the npc_main_cfg rows into a dictionary keyed by ID for lookup; GetConfig returns null for
 * an unknown ID, and unloading empties the dictionary.
 */
using System.Collections.Generic;

public class NpcMianCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<NpcMainCfg>("npc_main_cfg", OnReadRow);
    }

    private void OnReadRow(NpcMainCfg cfg)
    {
        // Assigning by index rather than calling Add means a repeated ID overwrites the earlier
        // row instead of throwing.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public NpcMainCfg GetConfig(int id)
    {
        NpcMainCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    private Dictionary<int, NpcMainCfg> m_data = new Dictionary<int, NpcMainCfg>();
}
