/*
 * Adds nothing to the base class: loading and execution succeed exactly when the SmartActionBase
 * checks succeed.
 */
using System.Xml;

/// <summary>
/// 关闭新手引导
/// </summary>
public class SmartActionStopGuide : SmartActionBase
{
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

		return true;
	}
	#endregion
}
