/*
 * Gathers the slots of the equip bag view that qualify for auto-selling and sends their indices in
 * one auto-sell message. A tool item qualifies when its default Type is 2041 or 2042 and its Color
 * is at most 1. Equipment qualifies when CanAutomaticSell is above 0 and Color is 1 or 2.
 */
using System.Xml;
using System;

/// <summary>
/// 自动售卖动作
/// </summary>
public class SmartActionSell : SmartActionBase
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

		NetView view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG);
        // The using block disposes the list after the message is sent.
        using (QuickVarList varList = QuickVarList.Get())
        {
            // The scan starts at index 1, so slot 0 is never examined.
            for (int i = 1; i < view.Capacity; ++i)
            {
                NetObject net = view.GetViewObject(i);
                if (net != null)
                {
                    int cfgID = net.ConfigID;
                    string script = GameConvert.StringConvert(EntityDefaultPropManager.GetDefaultProperty(cfgID, "Script"));
                    if (script == "ToolItem")
                    {
                        int type = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(cfgID, "Type"));
                        if (type == 2041 || type == 2042)
                        {
                            int color = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(cfgID, "Color"));
                            // Example: a tool item of Type 2041 with Color 0 or 1 is added; one
                            // with Color 2 is skipped.
                            if (color <= 1)
                            {
                                varList.Add(i);
                            }
                        }
                    }
                    else if (script == "Equipment")
                    {
                        int color = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(cfgID, "Color"));
                        int autoSell = GameConvert.IntConvert(EntityDefaultPropManager.GetDefaultProperty(cfgID, "CanAutomaticSell"));
                        if(autoSell > 0)
                        {
                            if (color == 1 || color == 2)
                            {
                                varList.Add(i);
                            }
                        }
                    }
                }
            }

            // The message is sent even when no slot matched, and then carries an empty list.
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_AUTO_SELL, varList);
        }

		return true;
	}
	#endregion
}
