/*
 * Keeps help rows both by ID and in read order, so an entry can be fetched by its ID or by its
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<HelpCfg>("help_cfg", OnReadRow);
    }

    private void OnReadRow(HelpCfg cfg)
    {
        // Add throws on a repeated ID before the list is touched, which keeps the two collections
        // the same size.
        helpdic.Add(cfg.ID, cfg);
        helplist.Add(cfg);
    }

    protected override void OnUnload()
    {
        helpdic.Clear();
        helplist.Clear();
    }

    public int GetCount()
    {
        return helpdic.Keys.Count;
    }

    public HelpCfg GetCfg(int id)
    {
        HelpCfg cfg;
        helpdic.TryGetValue(id, out cfg);

        return cfg;
    }

    /// <summary>
    /// The row at a zero-based position in the table's order.
    /// </summary>
    public HelpCfg GetCfgAt(int index)
    {
        // An index outside 0 to GetCount() - 1 throws ArgumentOutOfRangeException.
        return helplist[index];
    }

    private Dictionary<int, HelpCfg> helpdic = new Dictionary<int, HelpCfg>();
    private List<HelpCfg> helplist = new List<HelpCfg>();
}
