/*
 * Plain record of public fields with no logic; AddProp0 alone is a long, the rest are ints or
 * strings.
 */
using UnityEngine;
using MsgPack.Serialization;


// 装备主表
public class EquipMainCfg {
    public int ID;
    public string Name;
    public string Script;
    public string EquipType;
    public string Desc;
    public string Photo;
    public int BindType;
    public long AddProp0;
    public int NeedLog;
}
