/*
 * Collects guide display settings from XML and, when executed, checks that the guide's panel is
 * open. Each OnLoad call appends one GuideShowArgs built from the element's attributes, so
 * repeated loads on one instance grow the list. OnExecute succeeds only for the main player, and
 * only when the panel named by the first entry that has a panel name is open.
 */
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Guide展示
/// </summary>
public class SmartActionGuideShow : SmartActionBase
{
	#region 成员变量
	List<GuideShowArgs> guideShowList = new List<GuideShowArgs>();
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

		GuideShowArgs args = new GuideShowArgs();
		args.guideId = GameConvert.IntConvert(element.GetAttribute("guide_id"));
		args.showType = GameConvert.IntConvert(element.GetAttribute("show_type"));
		args.guideObjType = GameConvert.IntConvert(element.GetAttribute("guide_obj_type"));
		args.guideObjArgs = element.GetAttribute("guide_obj_args");
		args.width = GameConvert.IntConvert(element.GetAttribute("width"));
		args.height = GameConvert.IntConvert(element.GetAttribute("height"));
		args.offsetRight = GameConvert.IntConvert(element.GetAttribute("offset_right"));
		args.offsetUp = GameConvert.IntConvert(element.GetAttribute("offset_up"));
		args.isRotate = GameConvert.IntConvert(element.GetAttribute("is_rotate"));
		args.isNeedTween = GameConvert.IntConvert(element.GetAttribute("is_need_tween"));
		args.isNeedSkip = GameConvert.IntConvert(element.GetAttribute("is_need_skip"));
		args.content = element.GetAttribute("content");

		// Example: "BagPanel/Grid/Item" gives guidePanelName "BagPanel". In "/Grid" idx is 0, and
		// a value without '/' gives idx -1, so neither sets it.
		int idx = args.guideObjArgs.IndexOf('/');
		if (idx > 0)
			args.guidePanelName = args.guideObjArgs.Substring(0, idx);

		guideShowList.Add(args);
 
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

        if (!NetObjectUtil.IsMainPlayer(owner.NetObject))
        {
            return false;
        }

		string panelName = string.Empty;

		// Entries are checked in load order and the first non-empty panel name wins; if none has
		// one, panelName stays empty.
		for (int i = 0; i < guideShowList.Count; ++i)
		{
			GuideShowArgs guideArgs = guideShowList[i];
			
			if (!string.IsNullOrEmpty(guideArgs.guidePanelName))
			{
				panelName = guideArgs.guidePanelName;
				break;
			}
		}

		if (!PanelManager.IsOpen(panelName))
		{
			return false;
		}

		return true;
	}
	#endregion
}
