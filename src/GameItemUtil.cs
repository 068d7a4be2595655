/*
 * Static client helpers that turn language-pack keys into display text, count the player's items,
 * parse item and drop strings, decode packed property numbers, read the main player's properties
 * and records, and format times and colors. Text lookups go through ConfigManager's
 * LanguagePackLoader: GetLanguageThenFormat resolves a key with GetLanguage and then fills
 * placeholders with FormatStringByLanguage, and ShowSystemMessageByLanguage sends that result to
 * the system message panel. FormatStringByLanguage and GetItemName share one static StringBuilder,
 * which each clears before writing and copies out with ToString before returning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;


/// <summary>
/// 游戏可以用的的方法集（主要用于客户端）
/// </summary>
public class GameItemUtil
{
    /// <summary>
    /// Shared scratch buffer; its contents are only valid until the next call that clears it.
    /// </summary>
    private static StringBuilder m_builder = new StringBuilder();

    #region 和语言相关的

    public static string GetLanguageThenFormat(string language, params string[] args)
    {
        return FormatStringByLanguage(GetLanguage(language), args);
    }

    /// <summary>
    /// 根据格式字符串和参数集合返回格式化后的字符串
    /// </summary>
    public static string FormatStringByLanguage(string format, params string[] args)
    {
        if (string.IsNullOrEmpty(format))
        {
            return format;
        }
        if (args == null || args == null || args.Length == 0)
        {
            return format;
        }
		// Reset the shared builder so text from an earlier call is not carried into this result.
		m_builder.Length = 0;
        // Standard composite formatting: "{0}" takes args[0], and a placeholder index at or beyond
        // args.Length throws FormatException.
        m_builder.AppendFormat(format, args);
		return m_builder.ToString();
    }

    /// <summary>
    /// 系统消息用 通过不同的参数形式
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    [System.Obsolete("该方法已过时，请使用FormatStringByLanguage")]
    public static string FormatStringByIndex(string format, params string[] args)
    {
        // Turns the two-character sequence backslash-n in config text into a real line break
        // before placeholders are handled.
        format = format.Replace("\\n", "\n");
        if (args == null || args == null || args.Length == 0 || string.IsNullOrEmpty(format))
        {
            return format;
        }

        // Matches placeholders shaped like {@N:key}, where N is the argument index and key may be
        // empty.
        MatchCollection matches = Regex.Matches(format, @"\{@\d+:[^\}]*\}");
        List<string> list = new List<string>(args);
        int count = matches.Count;
        int max = list.Count;

        for (int i = 0; i < count; i++)
        {
            string oldSring = matches[i].Value;
            MatchCollection num = Regex.Matches(oldSring, @"\d+");
            if (num.Count >= 1)
            {
                int index;
                int.TryParse(num[0].Value, out index);
                if (index < max)
                {
                    // For "{@0:item_}" with args ["5"], the split gives "{@0" and "item_}";
                    // trimming the closing brace and appending the argument looks up "item_5" in
                    // the language pack.
                    string[] substr = oldSring.Split(':');
                    if (substr.Length == 2 && !string.IsNullOrEmpty(substr[1]) && substr[1].Length > 1)
                    {
                        string chnString = ConfigManager.Get<LanguagePackLoader>().GetConfig(string.Format("{0}{1}", substr[1].Substring(0, substr[1].Length - 1), list[index]));
                        // Replace swaps every occurrence of the same placeholder text, not just
                        // this match.
                        format = format.Replace(oldSring, chnString);
                    }
                    else
                    {
                        // A key part of just "}" (as in "{@1:}") has length 1, so the raw argument
                        // is inserted as is.
                        format = format.Replace(oldSring, list[index]);
                    }
                }
                else
                {
                    format = format.Replace(oldSring, "{@Error:param not enough}");
                }
            }
            else
            {
                format = format.Replace(oldSring, "{@Error:param index error}");
            }
        }
        return format;
    }

    #endregion
		
	/// <summary>
	/// 通过物品id获取玩家该类物品的数量
	/// </summary>
	/// <returns>The item amount by config ID.</returns>
	/// <param name="id">Identifier.</param>
	public static int GetItemAmountByConfigID(int id)
	{
		ItemMainCfg cfg = ConfigManager.Get<ItemMainCfgLoader>().GetValue(id);
		if(null == cfg)
		{
			Debug.LogError("没有配置:"+id);
			return 0;
		}
		NetView view = null;
		// The item's Script value picks which bag view to count in; any other script value leaves
		// view null and the count is 0.
		switch(cfg.Script)
		{
		case "ToolItem":
			view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_TOOL);
			break;
		case "Jewel":
			view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_JEWEL_BAG);
			break;
		case "GrowthEquip":
			view = NetObjectManager.GetView(E_VIEW_ID_DEF.VIEW_ID_GROWTH_BOX);
			break;
		}
		if(null == view)
		{
			return 0;
		}
		return view.CountViewObjectConfigID(id);
	}
	
	/// 根据id获取各语言包对应的字符串（可替换{0}{1}...）
	public static string GetLanguage(string language)
	{
		// A null key yields an empty string, while a missing loader yields a single space.
		if (language == null) return "";

        LanguagePackLoader loader = ConfigManager.Get<LanguagePackLoader>();
		if (loader == null)
		{
			return " ";
		}
		return loader.GetConfig(language);

	}

    public static void ShowSystemMessageByLanguage(string message, params string[] args)
    {
		ShowSystemMessage(GameItemUtil.GetLanguageThenFormat(message, args));
    }

    //显示对话框（在屏幕中间显示提供的消息）
    public static void ShowSystemMessage(string message)
    {
		SystemMessagePanel panel = PanelManager.OpenPanel<SystemMessagePanel>("SystemMessagePanel", UILAYER.HIGH);
        if (panel != null)
        {
            panel.ShowSystemMessage(message);
        }
    }

    //获取key
    public static int GetRoleKey(RoleInfo roleInfo)
    {
		int key = 0;
		string strParam = roleInfo.RoleParams;
		if (string.IsNullOrEmpty(strParam)) 
		{
			return key;
		}

		// RoleParams is read as comma-separated "type:value" pairs; the value of the first pair
		// whose type equals CreateRoleRule.RoleKey is returned, otherwise 0.
		foreach (string str in strParam.Split(','))
		{
			string[] array = str.Split(':');
			if (array.Length == 0)
			{
				continue;
			}
			if(int.Parse(array[0]) == (int)CreateRoleRule.RoleKey)
			{
				key = int.Parse(array[1]);
				break;
			}
		}

		return key;
    }

	//获取物品名字（带颜色）
	public static string GetItemName(int configId)
	{
		// Items without a Color default property get the plain localized name; otherwise the color
		// value is mapped through the "color_{value}" language key and used as the value of a
		// rich-text color tag.
		object itemColor = EntityDefaultPropManager.GetDefaultProperty(configId, "Color");
		string itemName = GameItemUtil.GetLanguage(string.Format("name_{0}", configId));
		if (itemColor == null) return itemName;
		
		string color = EntityDefaultPropManager.GetDefaultProperty(configId, "Color").ToString();
		string colorText = GameItemUtil.GetLanguage(string.Format("color_{0}", color));
        
	    m_builder.Clear();
		m_builder.AppendFormat("<color={0}>{1}</color>", colorText, itemName); 
		return m_builder.ToString();
	}

    // 得到属性的最高位数字
    public static long GetNumberDigit(long number)
    {
        long digit = 1;
        // Finds the largest power of ten not above the number, e.g. 12345 gives 10000; numbers
        // below 10 give 1.
        while (number / digit >= 10) { digit *= 10; }
        return digit;
    }

    // 获得强化属性的属性
    public static int GetPropertyType(long addProp)
    {
        if (addProp <= 0)
        {
            return 0;
        }
        long digit = GetNumberDigit(addProp);
        // The packed value keeps its type in the top three digits: for 1001500, digit is 1000000,
        // the divisor is 10000, and the type is 100.
        int pType = (int)(addProp / (digit / 100));
        return pType;
    }

    // 获得强化属性的数值
    public static int GetPropertyValue(long addProp)
    {
        if (addProp <= 0)
        {
            return 0;
        }

        long digit = GetNumberDigit(addProp);
        // The remaining lower digits are the value, so 1001500 gives 1500.
        int pValue = (int)(addProp % (digit / 100));
        return pValue;
    }

	public static bool ParseItemString(string itemString, out int itemID, out int itemCount)
	{
        itemID = 0;
        itemCount = 0;
        if (string.IsNullOrEmpty(itemString))
        {
            return false;
        }

        // "1001,5" yields ID 1001 and count 5; input with no comma or more than one comma returns
        // false with both outputs 0.
        string[] splitArray = itemString.Split(',');
        if(splitArray.Length != 2)
        {
            return false;
        }
        itemID = GameConvert.IntConvert(splitArray[0]);
        itemCount = GameConvert.IntConvert(splitArray[1]);
        return true;
	}

    #region item解析相关

    // 解析道具掉落字符串，获取数量，1,2;3,4 这类形式的字符串
    public static Dictionary<int, int> AnalyseItemString(string dropItem)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        // For "1,2;3,4;1,5" the result is {1:7, 3:4}: empty groups from stray semicolons are
        // skipped, groups without exactly two fields are ignored, and repeated IDs have their
        // counts summed.
        string[] itemAllStr = dropItem.Split(';');	// 所有物品组
        foreach (string str in itemAllStr)
        {
            if (string.IsNullOrEmpty(str))
            {
                continue;
            }

            string[] itemStr = str.Split(',');		// 一个物品组信息
            if (itemStr.Length == 2)
            {
                int itemId = GameConvert.IntConvert(itemStr[0]);	// ID
                int num = GameConvert.IntConvert(itemStr[1]);		// 数量

                if (dic.ContainsKey(itemId))
                {
                    dic[itemId] = dic[itemId] + num;
                }
                else
                {
                    dic.Add(itemId, num);
                }
            }
        }

        return dic;
    }

    #endregion

    # region 场景和地图相关
    
	/// <summary>
	/// 获取主场景Id
	/// </summary>
	/// <returns></returns>
	public static int GetMainSceneId()
	{
		return NetObjectManager.Scene.ConfigID;
	}

    #endregion

    #region 颜色相关

    // 取色值
    public static Color GetNameColor(int colorId)
    {
        Color colorType = Color.white;
        // Ids 1 to 8 map to fixed colors; any other id, and 8 itself, give white.
        switch (colorId)
        {
            case 1:
                colorType = Color.red;
                break;
            case 2:
                colorType = new Color(1, 177 / 255f, 8 / 255f);
                break;
            case 3:
                colorType = Color.yellow;
                break;
            case 4:
                colorType = Color.green;
                break;
            case 5:
                colorType = new Color(0, 1, 210 / 255f);
                break;
            case 6:
                colorType = Color.blue;
                break;
            case 7:
                colorType = new Color(227 / 255f, 116 / 255f, 1);
                break;
            case 8:
                colorType = Color.white;
                break;
            default:
                break;
        }

        return colorType;
    }

    #endregion

    #region game object相关

    //设置朝向
    public static void SetOrient(Transform transform, float orient)
    {
        // The angle is in radians and lies in the XZ plane: 0 faces +X and pi/2 faces +Z, with Y
        // kept as up.
        Vector3 dir = new Vector3(Mathf.Cos(orient), 0, Mathf.Sin(orient));
        transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
    }

    #endregion

    #region 装备相关

    public static ItemMainCfg GetItemMainCfg(int itemId)
    {
		ItemMainCfg itemCfg = new ItemMainCfg();
		return ConfigManager.Get<ItemMainCfgLoader>().GetValue(itemId);
    }

    #endregion

    #region 任务相关

    //判断任务是否完成
    public static bool TaskIsComplete(int taskID)
    {
        NetObject player = NetObjectManager.MainPlayer;
        if (player == null)
        {
            return false;
        }
        // Column 0 of each TaskCompleted row holds a task ID; rows are scanned in order until one
        // matches.
        int compRows = player.GetRecordRowNum("TaskCompleted");
        for (int i = 0; i < compRows; ++i)
        {
            var list = new List<Variant>();
            if (player.GetRecordRow("TaskCompleted", i, ref list))
            {
                int id = list[0].GetInt32();
                if (id == taskID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //判断任务是否领取
    public static bool TaskIsAccepted(int taskID)
    {
        NetObject player = NetObjectManager.MainPlayer;
        if (player == null)
        {
            return false;
        }
        // Same scan as TaskIsComplete, over the TaskAccepted record.
        int recordRows = player.GetRecordRowNum("TaskAccepted");
        for (int i = 0; i < recordRows; ++i)
        {
            var list = new List<Variant>();
            if (player.GetRecordRow("TaskAccepted", i, ref list))
            {
                int id = list[0].GetInt32();
                if (id == taskID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion

    #region 时间相关
    public static string FormatSecondToString(double second)
    {
        string strDay = "";
        // Whole days are split off only above 24 hours, and the remainder is formatted as hours,
        // minutes and seconds; for 125 seconds, s is 5 and min is 2, giving "2分5秒".
        double i = second / 3600;
        if (i > 24)
        {
            int day = GameConvert.IntConvert(i / 24);
            second = second % 86400;
            strDay = day + "天";
        }

        int s = GameConvert.IntConvert(second % 60);
        int min = GameConvert.IntConvert((second - s) / 60 % 60);
        int hour = GameConvert.IntConvert((second - s) / 3600);
        if (second < 60)
        {
            // Under a minute the raw value is printed, so any fractional part is shown as well.
            return strDay + second + "秒";
        }
        else if (second >= 60 && second < 3600)
        {
            return (strDay + min + "分" + s + "秒");
        }
        else
        {
            return (strDay + hour + "小时" + min + "分" + s + "秒");
        }

    }

    public static string FormatTimeSpanToString(System.TimeSpan timeSpan)
    {
        string strText = "";
        // Zero components are left out, so 1 day and 5 minutes gives "1天5分", and a zero span gives
        // an empty string.
        if (timeSpan.Days > 0)
        {
            strText += timeSpan.Days + "天";
        }
        if (timeSpan.Hours > 0)
        {
            strText += timeSpan.Hours + "小时";
        }
        if (timeSpan.Minutes > 0)
        {
            strText += timeSpan.Minutes + "分";
        }
        if (timeSpan.Seconds > 0)
        {
            strText += timeSpan.Seconds + "秒";
        }
        return strText;
    }

    #endregion

    public static bool EquipJudge(NetObject equip)
    {
        // Returns true as soon as any of the slots Jewel0 to Jewel3 holds a config ID above 0.
        for (int i = 0; i < 4; i++)
        {
            int itemConfigID = equip.GetPropInt(string.Format("Jewel{0}", i), 0);
            if (itemConfigID > 0)
            {
                return true;
            }

        }
        return false;
    }
    

    //防御力
    public static int GetPlayerDef(NetObject m_player)
    {
        if (m_player == null)
        {
            return 0;
        }

        int def = m_player.GetPropInt("Def", 0);
        int defAdd = m_player.GetPropInt("DefAdd", 0);
        double defMul = m_player.GetPropDouble("DefMul", 0);
        int totalDefAdd = m_player.GetPropInt("TotalDefAdd", 0);
        double totalDefMul = m_player.GetPropDouble("totalDefMul", 0);

        // Base plus flat bonus is scaled by its multiplier, then the total bonus is scaled
        // separately and added: def 100, add 20, mul 0.5 gives 180, plus 10 times 1.2 gives 192.
        return (int)((def + defAdd) * (1 + defMul) + totalDefAdd * (1 + totalDefMul));
    }

    public static void get_rune_tower(out int tower, out int lyers)
    {
        // Only the last three digits of RuneSchedule are used, in groups of 8 layers: 1019 gives
        // schedule 19, tower 3 and layer 3.
        int schedule = NetObjectManager.MainPlayer.GetPropInt("RuneSchedule", 0) % 1000;
        tower = schedule / 8 + 1;
        lyers = schedule % 8;
    }

    public static int GetActiveNumByFashionId(int fashionId)
    {
        NetObject player = NetObjectManager.MainPlayer;
        int retAct = 0;
        int rowCount = player.GetRecordRowNum("fashion_rec");
        for (int i = 0; i < rowCount; ++i)
        {
            // Column 0 holds the fashion ID and column 1 the returned count; 0 is returned when no
            // row matches.
            int lFashionId = player.GetRecordValue("fashion_rec", i, 0).GetInt32();
            if (lFashionId == fashionId)
            {
                return player.GetRecordValue("fashion_rec", i, 1).GetInt32();
            }
        }
        return retAct;
    }

	public static bool ifNeedPopupRecharge(int goldCoinNeed, bool useBindPriority = true)
	{
		NetObject player = NetObjectManager.MainPlayer;
		if (player == null) return true;

		int GoldCoin = player.GetPropInt("GoldCoin", 0);
		int BindGoldCoin = player.GetPropInt("BindGoldCoin", 0);
		if (useBindPriority)
		{
			// The need is met only if the bound balance alone or the regular balance alone covers
			// it, not their sum: need 100 with 60 bound and 50 regular returns true.
			if ((goldCoinNeed <= BindGoldCoin) || (goldCoinNeed <= GoldCoin))
			{
				return false;
			}
		}
		else
		{
			if(goldCoinNeed <= GoldCoin)
			{
				return false;
			}
		}
		return true;
	}

    public static string GetHourMinuteStrBySeconds(int seconds)
    {
        string strTime = "";
        // 3725 seconds gives 1 hour and 2 minutes; leftover seconds are dropped, the hour part is
        // left out under an hour, and minutes are always shown, even when 0.
        int hours = seconds / 60 / 60;
        int minutes = seconds / 60 % 60;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        if (hours > 0)
        {
            stringBuilder.Append(hours).Append(GetLanguage("text_ui_hour"));
        }
        stringBuilder.Append(minutes).Append(GetLanguage("text_ui_minute"));
        strTime = stringBuilder.ToString();
        return strTime;
    }
}
