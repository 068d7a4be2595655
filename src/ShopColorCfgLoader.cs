/*
 * Loads shop_color_cfg into a dictionary keyed by the Color text, so GetCfgByColor maps a name
 * colour index to its rich-text colour.
 */
using System.Collections.Generic;

public class ShopColorCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<ShopColorCfg>("shop_color_cfg", OnReadRow);
    }

    private void OnReadRow(ShopColorCfg cfg)
    {
        // The key is the raw text, so a lookup must use the same spelling ("3" does not match
        // "03"); a repeated Color overwrites the earlier row.
        m_data[cfg.Color] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns null for a colour with no row.
    /// </summary>
    public ShopColorCfg GetCfgByColor(string color)
    {
        ShopColorCfg cfg;
        // A null color makes TryGetValue throw instead of returning null.
        m_data.TryGetValue(color, out cfg);
        return cfg;
    }

    private Dictionary<string, ShopColorCfg> m_data = new Dictionary<string, ShopColorCfg>();
}
