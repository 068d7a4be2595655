/*
 * Passes when the main player's NewFunctionRecord has a row whose column 0 equals new_func_id and
 * whose column 1 equals 1; any other owner fails. Rows are scanned in order and the first match
 * returns.
 */
using System.Xml;

/// <summary>
/// 新手功能结束
/// </summary>
public class SmartConditionNewFunctionEnd : SmartConditionBase
{
	#region 成员变量
	/// <summary>
	/// 功能ID
	/// </summary>
	int newFuncID;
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

		newFuncID = GameConvert.IntConvert(element.GetAttribute("new_func_id"));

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

		NetObject player = owner.NetObject;
		
		if(!NetObjectUtil.IsMainPlayer(player))
		{
			return false;
		}

		int nCount = player.GetRecordRowNum("NewFunctionRecord");

		for (int i = 0; i < nCount; ++i)
		{
			int id = player.GetRecordValue("NewFunctionRecord", i, 0).GetInt32();
			int flag = player.GetRecordValue("NewFunctionRecord", i, 1).GetInt32();

			// Example: rows (5, 0) and (7, 1) make new_func_id 7 pass, while 5 fails because its
			// flag is 0.
			if (id == newFuncID && flag == 1)
			{
				return true;
			}
		}

		return false;
	}
	#endregion
}
