/*
 * Stores fight skill rows by ID. GetValue returns null on a miss, and a repeated ID replaces the
 * earlier row.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightSkillCfgLoader : ConfigLoaderBase
{
    protected override void OnLoad()
    {
        ReadBinary<FightSkillCfg>("fight_skill_cfg", OnReadRow);
    }

    private void OnReadRow(FightSkillCfg cfg)
    {
        fightDic[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        fightDic.Clear();
    }

    public FightSkillCfg GetValue(int id)
    {
        FightSkillCfg cfg;
        fightDic.TryGetValue(id, out cfg);

        return cfg;
    }

    public List<FightSkillCfg> GetFightList()
    {
        // Each call builds a fresh list in the dictionary's value order, so edits to it do not
        // reach fightDic.
        List<FightSkillCfg> list = new List<FightSkillCfg>();
        foreach (FightSkillCfg cfg in fightDic.Values)
        {
            list.Add(cfg);
        }
        return list;
    }


    private Dictionary<int, FightSkillCfg> fightDic = new Dictionary<int, FightSkillCfg>();
}
