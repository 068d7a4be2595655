/*
 * Reads a "distance" attribute. On execute it checks the owner, the owner's current target,
 * whether the owner can take move input and whether the target is dead; each path through
 * OnExecute returns false.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// 目标移动
/// </summary>
public class SmartActionMoveToTarget : SmartActionBase
{
	#region 成员变量
	/// <summary>
	/// 目标距离
	/// </summary>
	float distance = -1;
	#endregion

	#region 成员函数
	/// <summary>
	/// 读取xml文件的数据，来初始化变量
	/// </summary>
	public override bool OnLoad(SmartBase parent, XmlElement element)
	{
		if (!base.OnLoad(parent, element))
		{
			return false;
		}

		distance = GameConvert.FloatConvert(element.GetAttribute("distance"));

		return true;


	}

	/// <summary>
	/// 执行
	/// </summary>
	public override bool OnExecute(SmartArgs args)
	{
		if (!base.OnExecute(args))
		{
			return false;
		}

		BaseEntity owner = args.Owner;
		// The owner is tested before Target is read, so a null owner yields a null target instead
		// of a dereference.
		BaseEntity target = owner == null ? null : owner.Target;

        if (target == null || owner == null)
        {
            return false;
        }

		if (owner.CanInputMove() == false)
		{
			return false;
		}

		//如果该对象死亡，则直接返回
		if (target.IsDead())
		{
			return false;
		}

		return false;
	}
	#endregion
}
