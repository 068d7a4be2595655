/*
 * Latches true when the single panel named by panel_name is open. OnEntry subscribes to
 * OpenPanelEvent and then checks whether the panel is already open and active in the hierarchy.
 * The handler sets the latch on an exact name match, OnExecute returns it, and OnLevel resets it
 * and unsubscribes.
 */
using System.Xml;

/// <summary>
/// 打开指定面板
/// </summary>
public class SmartConditionOpenPanel : SmartConditionBase
{
	#region 成员变量
	/// <summary>
	/// 监听面板名字
	/// </summary>
	string panelName = string.Empty;

	/// <summary>
	/// 标志
	/// </summary>
	bool isMet = false;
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
		GameEventManager.RegisterEvent(GameEventTypes.OpenPanelEvent, OnOpenPanelEvent);

		UIBase panel = PanelManager.GetPanel(panelName);

		// Because && stops on false, panel is dereferenced only when IsOpen is true.
		if (PanelManager.IsOpen(panelName) && panel.gameObject.activeInHierarchy)
		{
			isMet = true;
		}
	}

	/// <summary>
	/// 打开面板事件通知
	/// </summary>
	void OnOpenPanelEvent(GameEventTypes eventType, QuickVarList args)
	{
        string name = args.GetValueToString(0);
        if (!panelName.Equals(name))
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

		GameEventManager.UnregisterEvent(GameEventTypes.OpenPanelEvent, OnOpenPanelEvent);
	}
	#endregion
}
