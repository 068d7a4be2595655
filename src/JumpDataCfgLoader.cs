/*
 * Maps jump settings rows by ID. GetCfg uses id 0 by default and returns null when that id is
 * absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumpDataCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<JumpDataCfg>("jump_data_cfg", OnReadRow);
    }

    private void OnReadRow(JumpDataCfg cfg)
    {
        // Add throws ArgumentException on a repeated ID.
        jumpdic.Add(cfg.ID, cfg);
    }

    protected override void OnUnload()
    {
        jumpdic.Clear();
    }
    /// <summary>
    /// 获取某一条数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public JumpDataCfg GetCfg(int id=0)
    {
        JumpDataCfg cfg;
        jumpdic.TryGetValue(id, out cfg);

        return cfg;
    }

    private Dictionary<int, JumpDataCfg> jumpdic = new Dictionary<int, JumpDataCfg>();
}
