using System.Xml;

/// <summary>
/// 杀死某个Npc
/// </summary>
public class SmartConditionKillNpc : SmartConditionBase
{
	#region 成员变量

	/// <summary>
	/// Npc配置ID
	/// </summary>
	int npcCfg = 0;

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

		npcCfg = GameConvert.IntConvert(element.GetAttribute("npc_cfg"));

		return true;
	}

	/// <summary>
	/// 进入
	/// </summary>
	public override void OnEntry(SmartArgs args)
	{
		base.OnEntry(args);
		// Only kills after entry count; earlier kills are not seen.
		GameEventManager.RegisterEvent(GameEventTypes.KillNpc, OnKillNpcEvent);
	}

	/// <summary>
	/// Npc死亡事件通知
	/// </summary>
	void OnKillNpcEvent(GameEventTypes eventType, QuickVarList args)
	{
		// The first argument is the killed NPC's config ID, and only an exact match sets the flag.
		if (args.GetInt(0) != npcCfg)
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

		// Cleared on exit, so each entry waits for a new kill.
		isMet = false;

		GameEventManager.UnregisterEvent(GameEventTypes.KillNpc, OnKillNpcEvent);
	}
	#endregion
}
