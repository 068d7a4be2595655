/*
 * Sends a relive custom message carrying the type read from "relive_type". Execution fails without
 * sending when the scene's EventID property is above 0; otherwise it sends the message and
 * succeeds.
 */
using System.Xml;

/// <summary>
/// 复活动作类
/// </summary>
public class SmartActionRelive : SmartActionBase
{
	#region 成员变量
	/// <summary>
	/// 复活类型
	/// </summary>
	int reliveType = 0;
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

		reliveType = GameConvert.IntConvert(element.GetAttribute("relive_type"));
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

        //在副本中不能原地复活
        if (NetObjectManager.Scene.GetPropInt("EventID") > 0)
        {
            return false;
        }

		NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_RELIVE, reliveType);
		return true;


	}
	#endregion
}
