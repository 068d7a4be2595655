/*
 * Plain data record for one role: list index, flag, name, parameters, deletion state and unique
 * id.
 */
using UnityEngine;

public class RoleInfo
{
    public int RoleIndex = 0;   //角色列表当前索引
    public int RoleFlag = 0;    //角色创建标志
    public string RoleName;    //角色名称
    public string RoleParams;
    public bool Deleted = false;    //删除角色
    public double DeleteTime = 0;
    public long RoleGuid = 0;   //角色唯一ID
}
