/*
 * Latches true once a widget with the configured name is clicked while the condition is active.
 * OnEntry subscribes to ClickWidget events, the handler sets isMet on a match, OnExecute reports
 * the latch, and OnLevel clears it and unsubscribes. Clicks before OnEntry or after OnLevel are
 * not counted.
 */
using System.Xml;

/// <summary>
/// 点击按钮
/// 1.一定要指定按钮的路径
/// </summary>
public class SmartConditionClickWidget : SmartConditionBase
{
	#region 成员变量

	/// <summary>
	/// 监听的控件名称
	/// </summary>
	string widgetName = string.Empty;

	/// <summary>
	/// 标志
	/// </summary>
	bool isMet;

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


		widgetName = element.GetAttribute("widget_name");


		return true;
	}

	/// <summary>
	/// 进入
	/// </summary>
	public override void OnEntry(SmartArgs args)
	{
		base.OnEntry(args);
		GameEventManager.RegisterEvent(GameEventTypes.ClickWidget, OnClickWidgetEvent);
	}

	/// <summary>
	/// 监听按钮点击事件
	/// </summary>
	void OnClickWidgetEvent(GameEventTypes eventType, QuickVarList args)
	{
		// The first event argument is read with GetInt and passed through StringConvert before the
		// exact comparison with widget_name.
		string pathName = GameConvert.StringConvert(args.GetInt(0));

		if (!pathName.Equals(widgetName))
		{
			return;
		}

		isMet = true;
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

		return isMet;
	}

	/// <summary>
	/// 从条件中退出
	/// </summary>
	public override void OnLevel(SmartArgs args)
	{
		base.OnLevel(args);

		isMet = false;

		GameEventManager.UnregisterEvent(GameEventTypes.ClickWidget, OnClickWidgetEvent);
	}
	#endregion
}
