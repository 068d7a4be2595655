/*
 * Keeps capital rows keyed by their CaptialID field. OnReadRow is the row handler given to
 * ReadBinary, and GetValue returns null for an unknown id.
 */
using System.Collections.Generic;
using UnityEngine;

//tolua_struct

public class CapitalCfgLoader : ConfigLoaderBase
{

    protected override void OnLoad()
    {
        ReadBinary<CapitalCfg>("capital", OnReadRow);
    }

    private void OnReadRow(CapitalCfg cfg)
    {
        // A repeated CaptialID replaces the earlier row.
        capitalDic[cfg.CaptialID] = cfg;
    }


    protected override void OnUnload()
    {
        capitalDic.Clear();
    }

    public CapitalCfg GetValue(int id)
    {
        CapitalCfg cfg = null;
        capitalDic.TryGetValue(id, out cfg);

        return cfg;
    }

    private Dictionary<int, CapitalCfg> capitalDic = new Dictionary<int, CapitalCfg>();
}
