/*
 * Loads role_key_cfg into a dictionary keyed by ID, so GetConfig can look up a role model by the
 * player's RoleKey; OnUnload empties it.
 */
using System.Collections.Generic;

public class RoleKeyCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<RoleKeyCfg>("role_key_cfg", OnReadRow);
    }

    private void OnReadRow(RoleKeyCfg cfg)
    {
        // A repeated ID overwrites the earlier row instead of throwing.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns null for an unknown role key.
    /// </summary>
    public RoleKeyCfg GetConfig(int roleKey)
    {
        RoleKeyCfg cfg;
        m_data.TryGetValue(roleKey, out cfg);
        return cfg;
    }

    private Dictionary<int, RoleKeyCfg> m_data = new Dictionary<int, RoleKeyCfg>();
}
