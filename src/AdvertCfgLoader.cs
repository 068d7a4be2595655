/*
 * Loads advert_cfg rows from configbin.bundle into a dictionary keyed by ID, then answers lookups
 * by scanning every stored row; OnLoad must run before lookups see data, and OnUnload empties
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdvertCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, AdvertCfg> m_data = new Dictionary<int, AdvertCfg>();
    string AppInit = "";

    protected override void OnLoad()
    {
        ReadBinary<AdvertCfg>("advert_cfg", OnReadRow, "configbin.bundle");
        AppInit = "AppInitAnd";
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    private void OnReadRow(AdvertCfg cfg)
    {
        // The indexer assignment lets a later row with a duplicate ID replace the earlier one
        // instead of throwing.
        m_data[cfg.ID] = cfg;
    }

    public List<AdvertCfg> GetAdvertList()
    {
        // A fresh list is built, so callers can alter it without changing the stored rows.
        List<AdvertCfg> list = new List<AdvertCfg>();
        foreach (var item in m_data.Values)
        {
            list.Add(item);
        }
        return list;
    }

    public AdvertCfg GetappInit()
    {
        AdvertCfg advertCfg = null;

        foreach (var item in m_data.Values)
        {
            // The loop never breaks, so with several matching rows the last one visited is
            // returned.
            if (item.Name == AppInit)
            {
                advertCfg = item;
            }
        }
        return advertCfg;
    }

    public string GetCodeId()
    {
        string codeID = "";
        foreach (var item in m_data.Values)
        {
            // As above, the last matching row's AppOrUnitID wins.
            if (item.Name == "CodeId")
            {
                codeID = item.AppOrUnitID;
            }
        }
        return codeID;
    }
}
