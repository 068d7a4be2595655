/*
 * Holds the mount_skin_cfg rows in memory, keyed by ID: OnLoad reads them through ReadBinary,
 * OnUnload clears them, and GetConfig returns null for an unknown id.
 */
using System.Collections.Generic;

public class MountSkinCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<MountSkinCfg>("mount_skin_cfg", OnReadRow);
    }

    private void OnReadRow(MountSkinCfg cfg)
    {
        // A later row with the same ID wins.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public MountSkinCfg GetConfig(int id)
    {
        MountSkinCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    private Dictionary<int, MountSkinCfg> m_data = new Dictionary<int, MountSkinCfg>();
}
