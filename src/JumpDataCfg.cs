using UnityEngine;

/// <summary>
/// Rows are keyed by ID in JumpDataCfgLoader.
/// </summary>
public class JumpDataCfg
{
    public int ID;
    /// <summary>
    /// 冷却时间
    /// </summary>
    public float CoolTime;
    /// <summary>
    /// 冲刺最大值
    /// </summary>
    public int MaxPowerValue;
    /// <summary>
    /// 普通冲刺跳跃距离
    /// </summary>
    public float NormalDistance;
    /// <summary>
    /// 跳跃高度
    /// </summary>
    public float JumpHeight;
}
