/*
 * Sends a store-buy message with the item index and count read from XML. OnExecute rejects an
 * index below 0 or a count of 0 or less, and then sends nothing.
 */
using System.Xml;

/// <summary>
/// 从商店购买一个道具
/// </summary>
public class SmartActionStoreBuy : SmartActionBase
{
	#region 成员变量
	/// <summary>
	/// 购买物品的ID
	/// </summary>
	int index;
	/// <summary>
	/// Number of items requested; must be above 0 for any message to be sent.
	/// </summary>
	int count = 0;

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

		index = GameConvert.IntConvert(element.GetAttribute("index"), -1);
		count = GameConvert.IntConvert(element.GetAttribute("count"), 0);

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

		if (index < 0 || count <= 0)
		{
			return false;
		}

        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_STORE_BUY, index, count);
        return true;

	}
	#endregion



}
