/*
 * Uses one item from a set of bag views by sending a use-item message with the view id and slot
 * index of the first match. When item_type is above 0, matching is by ItemMainCfg use type;
 * otherwise, when item_id is above 0, it is by config id. With neither set, execution succeeds
 * without sending anything. Views are searched in view_id order, and slots from 0 upward.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 使用道具
/// </summary>
public class SmartActionUseItem : SmartActionBase
{
	#region 成员变量
	/// <summary>
	/// 道具ID
	/// </summary>
	int itemID;

    /// <summary>
    /// 道具类型
    /// </summary>
    int itemType = -1;

	/// <summary>
	/// 道具所在面板
	/// </summary>
	List<int> viewIDList = new List<int>();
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
        itemID = GameConvert.IntConvert(element.GetAttribute("item_id"), -1);
        //若指定了道具类型
        itemType = GameConvert.IntConvert(element.GetAttribute("item_type"), -1);

        // Example: "3,5" gives view ids 3 and 5. Ids are appended, so a second OnLoad on the same
        // instance adds to the list.
        string[] viewArr = element.GetAttribute("view_id").Split(',');

		for (int i = 0; i < viewArr.Length; ++i)
		{
            int viewID = GameConvert.IntConvert(viewArr[i]);
            viewIDList.Add(viewID);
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
        if(viewIDList.Count <= 0)
        {
            return true;
        }

        // item_type takes precedence: when it is above 0, item_id is ignored even if it is set.
        if(itemType > 0)
        {
            ItemMainCfgLoader loader = ConfigManager.Get<ItemMainCfgLoader>();
            for (int i = 0; i < viewIDList.Count; i++)
            {
                NetView view = NetObjectManager.GetView(viewIDList[i]);
                if (view != null)
                {
                    for (int j = 0; j < view.Capacity; j++)
                    {
                        NetObject net = view.GetViewObject(j);
                        ItemMainCfg cfg = net != null ? loader.GetValue(net.ConfigID) : null;
                        // Uses the first occupied slot whose item_main_cfg entry has this
                        // type as its use type.
                        if (cfg != null && cfg.UseType == itemType)
                        {
                            UseItem(viewIDList[i], j);
                            return true;
                        }
                    }
                }
            }
        }
        else if(itemID > 0)
        {
            // Example: views 3 and 5 with item_id 1001. If view 5 slot 4 holds config 1001 and
            // view 3 holds none, the message carries (5, 4).
            for (int i = 0; i < viewIDList.Count; i++)
            {
                NetView view = NetObjectManager.GetView(viewIDList[i]);
                if (view != null)
                {
                    for (int j = 0; j < view.Capacity; j++)
                    {
                        NetObject net = view.GetViewObject(j);
                        if (net != null && net.ConfigID == itemID)
                        {
                            UseItem(viewIDList[i], j);
                            return true;
                        }
                    }
                }
            }
        }
        else
        {
            return true;
        }
        
        // Reached only after a search found no match, so a missing item fails the action.
        return false;
	}
    void UseItem(int viewID, int index)
    {
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_USEITEM, viewID, index);
    }
	#endregion
}
