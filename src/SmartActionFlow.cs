/*
 * Makes the owner follow an entity whose id sits in one of the owner's network properties, named
 * by the "property" attribute. If that entity is not loaded, the owner auto-moves to a sampled
 * point under the EscortX/EscortZ properties. If it is loaded and farther away than the follow
 * distance, the owner auto-moves to a point offset from it.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// 跟随
/// </summary>
public class SmartActionFlow : SmartActionBase
{
	#region 成员变量
	/// <summary>
	/// 需要跟随的网络属性
	/// </summary>
	string propertyName = string.Empty;

	/// <summary>
	/// 跟随距离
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

		propertyName = element.GetAttribute("property");
		distance = GameConvert.FloatConvert(element.GetAttribute("distance"));

		// A distance that converts to zero or below falls back to 5.
		if (distance <= 0)
		{
			distance = 5;
		}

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

		if (owner == null)
		{
			return false;
		}

		if (string.IsNullOrEmpty(propertyName))
		{
			return false;
		}

		//获取跟随对象
		long entityGuid = owner.NetObject.GetPropLong(propertyName);

		if (entityGuid == 0)
		{
			return false;
		}

		BaseEntity target = EntityManager.GetEntity(entityGuid);

		if (target == null)
		{
			float x = owner.NetObject.GetPropFloat("EscortX");
			float z = owner.NetObject.GetPropFloat("EscortZ");

			// If both coordinates are within 0.1 of zero, there is no fallback position and
			// execution fails.
			if (x <= 0.1f && x >= -0.1f &&
				z <= 0.1f && z >= -0.1f)
			{
				return false;
			}

			Ray ray = new Ray(new Vector3(x, 100.0f, z), Vector3.down);
			Vector3 v3Pos;

			if (SceneManager.SamplePositionByRay(owner.transform.position, ray, out v3Pos))
			{
				owner.StartAutoMove(v3Pos, null, false);
				return true;
			}

			return false;
		}

		//目标距离超过一定范围，则寻路到该对象左右两侧的位置
		float targetDis = Vector3.Distance(owner.Position, target.Position);

		//当与指定位置的距离远大于指定跟随距离，则向左右两侧均匀移动
		if (targetDis > distance)
		{
			// y is zeroed after normalizing, so the vector is horizontal but shorter than 1 when
			// heights differ. Example with distance 5 and normal (0.6, 0, 0.8): x > 0 gives
			// targertNormal (2.4, 0, -3.2), vNew is (4.8, 0, 0), and the owner moves to
			// target.Position + (4.8, 0, 0).
			Vector3 normal = (target.Position - owner.Position).normalized;
			normal.y = 0;

			Vector3 targertNormal;

			if (normal.x <= 0)
			{
				targertNormal = new Vector3(-normal.x * distance * 0.8f, 0, normal.z * distance * 0.8f);
			}
			else
			{
				targertNormal = new Vector3(normal.x * distance * 0.8f, 0, -normal.z * distance * 0.8f);
			}
			
			Vector3 vNew = 0.8f * distance * normal + targertNormal;
			Vector3 moveTarget = target.Position + vNew;

			//移动到该位置
			owner.StartAutoMove(moveTarget, null, false);
			return true;
		}

		// Within the follow distance the action succeeds without moving.
		return true;

	}
	#endregion
}
