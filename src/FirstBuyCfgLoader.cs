/*
 * Maps first-purchase rows by ID and returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

public class FirstBuyCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<FirstBuy>("first_buy_cfg", OnReadRow);
    }

    private void OnReadRow(FirstBuy cfg)
    {
        // Add throws ArgumentException if two rows share an ID.
        FirstBuyDic.Add(cfg.ID, cfg);
    }

    protected override void OnUnload()
    {
        FirstBuyDic.Clear();
    }

    public FirstBuy GetCfg(int id)
    {
        FirstBuy cfg;
        FirstBuyDic.TryGetValue(id, out cfg);

        return cfg;
    }

    private Dictionary<int, FirstBuy> FirstBuyDic = new Dictionary<int, FirstBuy>();

}
