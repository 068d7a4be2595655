/*
 * Keeps the ad_prop_cfg rows by ID once ConfigLoaderBase loads them; GetCfg returns null for an ID
 * with no row.
 */
using System.Collections.Generic;

public class AdPorpCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<AdPorpCfg>("ad_prop_cfg", OnReadRow);
    }

    private void OnReadRow(AdPorpCfg cfg)
    {
        // A repeated ID keeps the later row.
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public AdPorpCfg GetCfg(int id)
    {
        AdPorpCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    private Dictionary<int, AdPorpCfg> m_data = new Dictionary<int, AdPorpCfg>();
}
