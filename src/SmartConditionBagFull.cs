/*
 * Passes while the configured bag view still has room and fails when it is full, showing a system
 * message chosen by view id in that case. A view that cannot be found also fails.
 */
using System.Xml;

/// <summary>
/// 背包是否满了
/// </summary>
public class SmartConditionBagFull : SmartConditionBase
{
	#region 成员函数

	int viewID;

	/// <summary>
	/// 读取xml文件的数据，来初始化变量
	/// </summary>
	public override bool OnLoad(SmartBase parent, XmlElement element)
	{
		if (!base.OnLoad(parent, element))
		{
			return false;
		}

		viewID = GameConvert.IntConvert(element.GetAttribute("view_id"));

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

		NetView view = NetObjectManager.GetView(viewID);

		if (view == null)
		{
			return false;
		}

		// Full means the child count equals the capacity, e.g. 40 objects in a 40-slot view.
		if (view.Capacity == view.ChildCount)
		{
			string messageKey = string.Empty;

            // A view id outside these five leaves messageKey empty, and that empty key is still
            // passed to the message call.
            if((int)E_VIEW_ID_DEF.VIEW_ID_EQUIP_BAG == viewID)
            {
                messageKey = "system_92002102";              
            }
            else if((int)E_VIEW_ID_DEF.VIEW_ID_STAMP_BAG == viewID)
            {
                messageKey = "system_92001053";
            }
            else if((int)E_VIEW_ID_DEF.VIEW_ID_SOUL_BAG == viewID)
            {
                messageKey = "system_92002103";
            }
            else if((int)E_VIEW_ID_DEF.VIEW_ID_GODBEAST_EQUIP_BAG == viewID)
            {
                messageKey = "system_92002104";
            }
            else if((int)E_VIEW_ID_DEF.VIEW_ID_SURPLUS_BAG == viewID)
            {
                messageKey = "system_92002105";
            }

            GameItemUtil.ShowSystemMessageByLanguage(messageKey);

			return false;
		}

		return true;
	}
	#endregion

}
