/*
 * Latches true once the named panel is reported closed while the condition is active. OnEntry
 * subscribes to ClosePanelEvent, the handler compares the event's first value with panel_name,
 * OnExecute returns the latch, and OnLevel resets it and unsubscribes. Unlike the open-panel
 * conditions, OnEntry does not check whether the panel is already closed.
 */
using System.Xml;

/// <summary>
/// 关闭指定面板
/// </summary>
public class SmartConditionClosePanel : SmartConditionBase
{
	#region 成员变量
	/// <summary>
	/// 监听面板名字
	/// </summary>
	string panelName = string.Empty;

	/// <summary>
	/// 标志
	/// </summary>
	bool isClose = false;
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

		panelName = element.GetAttribute("panel_name");

		return true;
	}

	/// <summary>
	/// 进入
	/// </summary>
	public override void OnEntry(SmartArgs args)
	{
		base.OnEntry(args);
		GameEventManager.RegisterEvent(GameEventTypes.ClosePanelEvent, OnClosePanelEvent);
	}

	/// <summary>
	/// 关闭面板事件通知
	/// </summary>
	void OnClosePanelEvent(GameEventTypes eventType, QuickVarList args)
	{
		string name = args.GetValueToString(0);

		// An ordinal, case-sensitive match on the whole name.
		if (!panelName.Equals(name))
		{
			return;
		}

		isClose = true;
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

		return isClose;
	}

	/// <summary>
	/// 从条件中退出
	/// </summary>
	public override void OnLevel(SmartArgs args)
	{
		base.OnLevel(args);

		isClose = false;

		GameEventManager.UnregisterEvent(GameEventTypes.ClosePanelEvent, OnClosePanelEvent);
	}
	#endregion
}
