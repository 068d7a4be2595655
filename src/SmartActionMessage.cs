/*
 * Shows a system message through GameItemUtil, using the language key from the "language"
 * attribute. Once the base execute check passes it always returns true, whatever the key holds.
 */
using System.Xml;

/// <summary>
/// 错误消息类（显示一段错误消息）
/// </summary>
public class SmartActionMessage : SmartActionBase
{
	#region 成员变量
	/// <summary>
	/// 语言包关键字
	/// </summary>
	string languageKey = string.Empty;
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

		languageKey = element.GetAttribute("language");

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
        GameItemUtil.ShowSystemMessageByLanguage(languageKey);
        return true;
	}
	#endregion
}
