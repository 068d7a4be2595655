/*
 * Loads sys_msg_cfg into a dictionary keyed by message ID, so GetCfg can tell which chat channel a
 * server message goes to.
 */
using System.Collections.Generic;

public class SysMsgCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<SysMsgCfg>("sys_msg_cfg", OnReadRow);
    }

    private void OnReadRow(SysMsgCfg cfg)
    {
        // A repeated ID overwrites the earlier row.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns null for an unknown message ID.
    /// </summary>
    public SysMsgCfg GetCfg(string id)
    {
        SysMsgCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    private Dictionary<string, SysMsgCfg> m_data = new Dictionary<string, SysMsgCfg>();
}
