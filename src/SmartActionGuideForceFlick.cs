using System.Xml;

/// <summary>
/// 半强制摇杆操作
/// </summary>
public class SmartActionGuideForceFlick : SmartActionBase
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
		// Succeeds unconditionally; base.OnExecute is not consulted.
		return true;
	}
	#endregion
}
