/*
 * Latches true when any panel in the comma-separated panel_name list is open. OnEntry subscribes
 * to OpenPanelEvent and then checks each listed panel, and the handler matches an opened panel's
 * name against the list. OnExecute returns the latch, and OnLevel resets it and unsubscribes.
 */
using System.Xml;

/// <summary>
/// 打开指定面板
/// </summary>
public class SmartConditionOpenOneChildPanel : SmartConditionBase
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

        string[] panelNameArray = panelName.Split(',');

		for(int i = 0; i < panelNameArray.Length; ++i)
		{
			string name = panelNameArray[i];
			
			UIBase panel = PanelManager.GetPanel(name);

			// On entry a panel counts only if PanelManager reports it open and its game object is
			// active in the hierarchy. Because && stops on false, panel is dereferenced only when
			// IsOpen is true.
			if (PanelManager.IsOpen(name) && panel.gameObject.activeInHierarchy)
			{
				isMet = true;
				break;
			}
		}
	}

	/// <summary>
	/// 打开面板事件通知
	/// </summary>
	void OnOpenPanelEvent(GameEventTypes eventType, QuickVarList args)
	{
		string name = args.GetValueToString(0);
        // Example: panel_name "BagPanel,ShopPanel" is met by an event for either name.
        string[] panelNameArray = panelName.Split(',');

        for (int i = 0; i < panelNameArray.Length; ++i)
        {
            if (name.Equals(panelNameArray[i]))
            {
                isMet = true;
                break;
            }
        }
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
