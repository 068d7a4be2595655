/*
 * Holds the mount_attribute_cfg rows in memory, keyed by ID: OnLoad reads them through ReadBinary,
 * OnUnload clears them, and GetConfig returns null for an unknown id.
 */
using System.Collections.Generic;

public class MountAttributeCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<MountAttributeCfg>("mount_attribute_cfg", OnReadRow);
    }

    private void OnReadRow(MountAttributeCfg cfg)
    {
        // A later row with the same ID overwrites the earlier one.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public MountAttributeCfg GetConfig(int id)
    {
        MountAttributeCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    private Dictionary<int, MountAttributeCfg> m_data = new Dictionary<int, MountAttributeCfg>();
}
