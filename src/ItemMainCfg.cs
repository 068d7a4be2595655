using System.Security.Cryptography;
using UnityEngine;
using MsgPack.Serialization;


/// <summary>
///  道具主表
/// </summary>
public class ItemMainCfg {
    /// <summary>
    /// 物品ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 物品名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 脚本名称
    /// </summary>
    public string Script;
    /// <summary>
    /// 物品最大叠加数
    /// </summary>
    public int MaxAmount;
    /// <summary>
    /// 图片名称
    /// </summary>
    public string Photo;
    /// <summary>
    /// 物品描述
    /// </summary>
    public string Desc;
    /// <summary>
    /// 绑定类型
    /// </summary>
    public int BindType;
    /// <summary>
    /// 物品是否可以被使用
    /// </summary>
    public int IsUse;
    /// <summary>
    /// 使用类型
    /// </summary>
    public int UseType;
    /// <summary>
    /// 使用参数
    /// </summary>
    public string UseArgs;
    /// <summary>
    /// 是否打印物品日志
    /// </summary>
    public int NeedLog;
}
