using UnityEngine;

/// <summary>
/// Rows are keyed by ID in FightSkillCfgLoader.
/// </summary>
public class FightSkillCfg
{
    /// <summary>
    /// 技能ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;

    /// <summary>
    ///  图片
    /// </summary>
    public string Photo;

    /// <summary>
    /// 描述
    /// </summary>
    public string Desc;

    /// <summary>
    /// 耗费类型
    /// </summary>
    public int CostType;

    /// <summary>
    /// 耗费量
    /// </summary>
    public int CostValue;
}
