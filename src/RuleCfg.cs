/*
 * Holds one node of a rule tree loaded from XML, with its parent, children, attributes and an
 * optional time schedule. OnLoad parses a single element, and children are attached afterwards
 * through AppandChild. Lookups either scan direct children or recurse depth-first. The
 * week-schedule checks compare server time, to the minute, against WeekTimes entries, and most of
 * them read entries 0 and 1 directly. OnEntry, OnLevel, GetEffects and RunningOnService are
 * virtual hooks: the base OnLevel and GetEffects walk all children, and DoEntry and DoMultiRaise
 * choose children by node name to enter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml;

/// <summary>
/// 策划编辑器通用配置
/// </summary>
public class RuleCfg
{
    #region 属性
    /// <summary>
    /// Stays 0 when the element has no ID attribute. The integer search treats IDs at or below 0 as
    /// not searchable.
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// Script, SkillIcon and SkillStyle are read only for root nodes, those loaded with a null
    /// parent.
    /// </summary>
    public string Script { get; set; }

    public string SkillIcon { get; set; }

    public int SkillStyle { get; set; }
      
    //标记
    public int Flag { get; set; }

    //节点名称
    public string NodeName { get; set; }

	//事件时间类型
	public EVENT_TIME_TYPE TimeType { get; set; }

    //周期时间集合
    public List<WeekTime> WeekTimes;

    //具体时间集合
    public List<FixTime> FixTimes;

    //重复的秒数
    public int TimeRepeatSeconds { get; set; }

	//父节点对象
	public RuleCfg Parent { get; set; }

    //子节点集合
    private List<RuleCfg> childs = new List<RuleCfg>();

    //子节点集合
    public List<RuleCfg> Childs
    {
        // Returns the live list, so anything a caller adds to it becomes a child of this node.
        get
        {
            return this.childs;
        }
    }

    /// <summary>
    /// The name-based recursive search uses this count to skip leaves.
    /// </summary>
    public int GetChildCount()
    {
        if (this.childs == null)
        {
            return 0;
        }
        return this.childs.Count;
    }

    // 额外的属性集合
    private Dictionary<string, string> props;

    #endregion

    #region 通用方法  

    /// <summary>
    /// Sets Parent and NodeName, parses ID and TimeSchedule, reads the root-only attributes, and
    /// finally copies every attribute into the prop table. Child elements are not loaded here.
    /// </summary>
    public virtual void OnLoad(XmlElement element, RuleCfg parent)
    {
		Parent = parent;

        NodeName = element.Name;

		//获取节点ID
		string strID = element.GetAttribute("ID");
		// int.Parse throws FormatException on a non-numeric ID, and that exception leaves OnLoad.
		if(!string.IsNullOrEmpty(strID))
			ID = int.Parse(strID);

		//获取节点类型
		string strEventTimeType = element.GetAttribute("TimeSchedule");
		if (!string.IsNullOrEmpty(strEventTimeType))
		{
			// TimeSchedule has the form type>data. The fix, week and repeat cases below all read
			// strTimeType[1].
			string[] strTimeType = strEventTimeType.Split('>');

			TimeType = (EVENT_TIME_TYPE)GameConvert.IntConvert(strTimeType[0]);

			switch (TimeType)
			{
				case EVENT_TIME_TYPE.EVENT_TIME_FIX_TIME:
					{
						FixTimes = new List<FixTime>();

						// Each entry separated by ';' is start-finish, split on '-'. For example,
						// '08:00-10:00' gives StartTime 8h and FinishTime 10h. An entry without
						// '-' throws IndexOutOfRangeException, which is logged, and the loop moves
						// on.
						string[] timeDates = strTimeType[1].Split(';');
						foreach (string timedate in timeDates)
						{
							try
							{
								string[] timeScheduleDates = timedate.Split('-');

								FixTime time = new FixTime();
								time.StrStartTime = timeScheduleDates[0];
								time.StrFinishTime = timeScheduleDates[1];
	
								// If the text doesn't parse, TryParse sets the TimeSpan to zero,
								// and the entry is still added.
								TimeSpan.TryParse(time.StrStartTime, out time.StartTime);
								TimeSpan.TryParse(time.StrFinishTime, out time.FinishTime);

								FixTimes.Add(time);

							}
							catch(Exception e)
							{
								Debug.LogException(e);
							}
						}
					}
                    break;
				case EVENT_TIME_TYPE.EVENT_TIME_WEEK:
					{
						WeekTimes = new List<WeekTime>();

						string[] timeWeekdates = strTimeType[1].Split(';');
						foreach (string timedate in timeWeekdates)
						{
							try
							{
								// Week entries are day,start[,finish], for example
								// '1,20:00:00,21:00:00'. Entries with fewer than two parts are
								// skipped without logging.
								string[] timeScheduleDates = timedate.Split(',');
                                if (timeScheduleDates.Length < 2)
                                {
                                    continue;
                                }
                                
								WeekTime time = new WeekTime();
								time.Week = GameConvert.IntConvert(timeScheduleDates[0]);
								// Remove(5, 3) cuts 'hh:mm:ss' to 'hh:mm' for display, so
								// '20:00:00' becomes '20:00'. A string shorter than eight
								// characters throws, and that entry is logged and dropped. The
								// full string is what gets parsed.
								time.StrStartTime = timeScheduleDates[1].Remove(5, 3);
								TimeSpan.TryParse(timeScheduleDates[1],out time.StartTime);

								// Only a three-part entry sets a finish time. Otherwise FinishTime
								// is left as WeekTime created it.
								if (timeScheduleDates.Length == 3)
								{
									time.StrFinishTime = timeScheduleDates[2].Remove(5, 3);
									TimeSpan.TryParse(timeScheduleDates[2],out time.FinishTime);
								}

								WeekTimes.Add(time);

							}
							catch(Exception e)
							{
								Debug.LogException(e);
							}
						}
					}
					break;
				case EVENT_TIME_TYPE.EVENT_TIME_REPEAT:
					{
						// For the repeat type, the text after '>' is the interval in seconds.
						TimeRepeatSeconds = GameConvert.IntConvert(strTimeType[1]);
					}
					break;
			}
		}

        if (parent == null)
        {
			Script = element.GetAttribute("Script");
            SkillIcon = element.GetAttribute("SkillIcon");
            SkillStyle = GameConvert.IntConvert(element.GetAttribute("SkillStyle"));
        }

        /// 解析元素列表
        XmlAttributeCollection xmlAttributes = element.Attributes;
        // Every attribute, including ID and TimeSchedule, is also stored as a prop. SetProp keeps
        // the first value for a repeated name.
        for (int i = 0; i < xmlAttributes.Count; i++)
        {
            var attribute = xmlAttributes[i];
            if (attribute == null) continue;

            string key = attribute.Name;
            string val = attribute.Value;
            SetProp(key, val);
        }
    }

    /// <summary>
    /// 获取额外属性
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetProp(string key)
    {
        // Returns an empty string rather than null when no attributes were loaded or the key is
        // absent.
        if (props == null)
        {
            return string.Empty;
        }

        if (!props.ContainsKey(key))
        {  
            return string.Empty;
        }
             

        return props[key];
    }

    public T GetProp<T>(string key, T defaultVal=default(T))
    {
        string val = this.GetProp(key);
        if (string.IsNullOrEmpty(val))
            return defaultVal;

        // The cast goes through object, so it succeeds only when T is string. Any other T throws
        // InvalidCastException unless the value is empty, in which case defaultVal is returned.
        return (T)(object)val;
    }

    public List<int> GetPropInts(string key, char splitChar = ';')
    {
        List<int> ints = new List<int>();
        var src = GameConvert.StringConvert(this.GetProp(key));
        if (string.IsNullOrEmpty(src))
            return ints;
        // The prop is split on splitChar and each piece is converted with GameConvert.IntConvert,
        // so '1;2;3' yields three entries. An empty value gives an empty list.
        var vals = src.Split(splitChar);
        for (int i = 0; i < vals.Length; i++)
        {
            ints.Add(GameConvert.IntConvert(vals[i]));
        }
        return ints;
    }


    void SetProp(string key, string value)
    {
        if (this.props == null)
        {
            props = new Dictionary<string, string>();
        }

        // The first value stored for a key wins, and later ones are ignored.
        if (this.props.ContainsKey(key))
        {
            return;
        }

        this.props.Add(key, value);
    }
    #endregion
		
    #region 流程递归方法
    /// <summary>
    /// Appends the children without setting their Parent. Each child's Parent comes only from its
    /// own OnLoad call.
    /// </summary>
    public void AppandChild(List<RuleCfg> list)
    {
        this.childs.AddRange(list);
    }

    /// <summary>
    /// True when the server's DayOfWeek (Sunday = 0) equals day and the current hour:minute lies in
    /// [StartTime, FinishTime) of WeekTimes[roundIndex]. For a 20:00–21:00 round, 20:59 is inside
    /// and 21:00 is not. An index past the list returns false.
    /// </summary>
    public bool isInRound(int roundIndex,int day)
    {
        if (roundIndex >= WeekTimes.Count)
        {
            return false;
        }

        var currentTime = ServerTimeManager.ConvertLongToDateTime(ServerTimeManager.GetServerTime());

        //不在周几范围内
        if((int)currentTime.DayOfWeek != day)
        {
            return false;
        }

        // Seconds are dropped, so every comparison works in whole minutes.
        var clock = new TimeSpan(currentTime.Hour, currentTime.Minute, 0);

        if (clock.TotalMinutes < WeekTimes[roundIndex].StartTime.TotalMinutes)
        {
            return false;
        }

        if( clock.TotalMinutes >= WeekTimes[roundIndex].FinishTime.TotalMinutes)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True on day from the end of round 0 until the start of round 1. For rounds 20:00–20:30 and
    /// 21:00–21:30, that covers 20:30 through 20:59.
    /// </summary>
    public bool isRoundRest(int day)
    {
        var currentTime = ServerTimeManager.ConvertLongToDateTime(ServerTimeManager.GetServerTime());

        //不在周几范围内
        if ((int)currentTime.DayOfWeek != day)
        {
            return false;
        }

        var clock = new TimeSpan(currentTime.Hour, currentTime.Minute, 0);

        if (clock.TotalMinutes < WeekTimes[0].FinishTime.TotalMinutes)
        {
            return false;
        }

        if (clock.TotalMinutes >= WeekTimes[1].StartTime.TotalMinutes)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True on open_day from round 0's start until round 1's finish.
    /// </summary>
    public bool isRoundOver(int open_day)
    {
        var currentTime = ServerTimeManager.ConvertLongToDateTime(ServerTimeManager.GetServerTime());

        //不在周几范围内
        if ((int)currentTime.DayOfWeek != open_day)
        {
            return false;
        }

        var clock = new TimeSpan(currentTime.Hour, currentTime.Minute, 0);

        // Comparing hours orders values the same way as comparing minutes, because both sides
        // scale by the same factor.
        if (clock.TotalHours < WeekTimes[0].StartTime.TotalHours)     //必须先下一轮开始之后
        {
            return false;
        }

        if (clock.TotalMinutes >= WeekTimes[1].FinishTime.TotalMinutes)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 上届战车 比赛结束之前
    /// </summary>
    /// <param name="open_day"></param>
    /// <returns></returns>
    public bool isBeforeLeague(int open_day)
    {
        var currentTime = ServerTimeManager.ConvertLongToDateTime(ServerTimeManager.GetServerTime());
        // Sunday (0) is mapped to 7, so Monday to Saturday also count as before a Sunday open day.
        // The clock is compared on the open day only.
        if (open_day == 0)
        {
            open_day = 7;
        }

        // With open_day 3: Thursday (4) gives true; Tuesday (2) gives false; Wednesday gives true
        // only from round 1's finish onward.
        if ((int)currentTime.DayOfWeek <= open_day)
        {
            var clock = new TimeSpan(currentTime.Hour, currentTime.Minute, 0);
            if ((int)currentTime.DayOfWeek != open_day % 7 || clock.TotalMinutes < WeekTimes[1].FinishTime.TotalMinutes)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 出征下届战车
    /// </summary>
    /// <param name="open_day"></param>
    /// <returns></returns>
    public bool isAfterLeague(int open_day)
    {
        var currentTime = ServerTimeManager.ConvertLongToDateTime(ServerTimeManager.GetServerTime());

        //不在周几范围内
        if ((int)currentTime.DayOfWeek != open_day)
        {
            return false;
        }

        var clock = new TimeSpan(currentTime.Hour, currentTime.Minute, 0);

        // True on open_day only before round 0 starts. With a 20:00 start, 19:59 gives true and
        // 20:00 gives false.
        return clock.TotalMinutes < WeekTimes[0].StartTime.TotalMinutes;
    }

    public bool RankTime()
    {
        // Returns true whatever the time.
        return true;
    }

    /// <summary>
    /// 寻找子节点
    /// </summary>
    /// <param name="executeName"></param>
    /// <returns></returns>
    public List<RuleCfg> FindChildByExecute(string executeName)
    {
        List<RuleCfg> nodes = new List<RuleCfg>();
        
        // Checks direct children only, in list order, with an exact, case-sensitive match on the
        // XML element name.
        for (int i = 0; i < childs.Count; i++)
        {
            RuleCfg cfg = childs[i];
            if (cfg.NodeName.Equals(executeName))
            {
                nodes.Add(cfg);
            }
        }

        return nodes;
    }

    public RuleCfg FindChildByExecute(string outputName,string executeName)
    {
        // Checks each child named outputName in order and returns the first of its own children
        // named executeName, or null if none matches.
        for (int i = 0; i < childs.Count; i++)
        {
            RuleCfg cfg = childs[i];
            if (cfg.NodeName.Equals(outputName))
            {
                for (int j = 0; j < cfg.childs.Count; j++)
                {
                    RuleCfg childCfg = cfg.childs[j];
                    if (childCfg.NodeName.Equals(executeName))
                    {
                        return childCfg;
                    }
                }
            }
        }

        return null;
    }

    public RuleCfg FindChildByIndex(int index)
    {
        // Only too-large indexes return null. The index must not be negative.
        if (index >= this.childs.Count)
        {
            return null;
        }

        return this.childs[index];
    }

    /// <summary>
    /// 递归寻找执行节点
    /// </summary>
    /// <param name="executeID"></param>
    /// <returns></returns>
    public RuleCfg RecursiveFindChildByExecute(int executeID)
    {
        // Depth-first preorder: each child is tested, then its subtree, before the next sibling,
        // so the first match in document order wins. IDs of 0 or below return null at once, so
        // nodes without an ID never match.
        if (executeID <= 0)
        {
            return null;
        }

        for (int i = 0; i < this.childs.Count; i++)
        {
            RuleCfg cfg = childs[i];
            if (cfg.ID.Equals(executeID))
            {
                return cfg;
            }

            cfg = cfg.RecursiveFindChildByExecute(executeID);
            if (cfg != null)
            {
                return cfg;
            }
        }

        return null;
    }

    //递归寻找子节点
    public List<RuleCfg> RecursiveFindChildByExecute(string executeName)
    {
        // Collects all matching descendants, but not this node, in preorder.
        List<RuleCfg> nodes = new List<RuleCfg>();

        for (int i = 0; i < childs.Count; i++)
        {
            RuleCfg cfg = childs[i];
            if (cfg.NodeName.Equals(executeName))
            {
                nodes.Add(cfg);
            }

            if (cfg.GetChildCount() > 0)
            {
                nodes.AddRange(cfg.RecursiveFindChildByExecute(executeName));
            }
        }

        return nodes;
    }

    public bool RecursiveFindChildByExecute(Func<string, bool> func)
    {
        // Unlike the other searches, this one tests this node first, then its descendants, and
        // stops at the first true.
        if (func(this.NodeName))
        {
            return true;
        }

        for (int i = 0; i < this.childs.Count; i++)
        {
            if (childs[i].RecursiveFindChildByExecute(func))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 外部调用返回根节点
    /// </summary>
    /// <returns></returns>
    public RuleCfg GetRule()
    {
        // Follows Parent links up to the node loaded with a null parent.
        if (this.Parent != null)
        {
            return this.Parent.GetRule();
        }

        return this;
    }

    #endregion

    #region 流程接口


    /// <summary>
    /// 进入此节点
    /// </summary>
    /// <param name="host">原理对象</param>
    /// <param name="ruleConfigID">执行配置ID</param>
    public virtual bool OnEntry(BaseEntity host, int ruleConfigID, Dictionary<string,object> args)
    {
        return true;
    }

    /// <summary>
    /// 级联节点
    /// </summary>
    /// <param name="host"></param>
    public virtual void OnLevel(BaseEntity host, int ruleConfigID, Dictionary<string, object> args)
    {
        // Every descendant gets the same args dictionary, so values one node sets with SetTempArgs
        // are visible to the nodes visited after it.
        for (int i = 0; i < this.childs.Count; i++)
        {
            this.childs[i].OnLevel(host, ruleConfigID, args);
        }
    }

    /// <summary>
    /// 设置临时变量到Context中
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    protected void SetTempArgs(Dictionary<string,object> args, string key, object value)
    {
        // Overwrites an existing key or adds a new one. args must not be null.
        if (args.ContainsKey(key))
        {
            args[key] = value;
        }
        else
        {
            args.Add(key, value);
        }
    }

    /// <summary>
    /// 取出临时变量
    /// </summary>
    /// <param name="args"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected object GetTempArgs(Dictionary<string, object> args, string key)
    {
        // Returns null for a missing key, so a missing key looks the same as a stored null.
        if (args.ContainsKey(key))
        {
            return args[key];
        }

        return null;
    }

    /// <summary>
    /// 进入此节点
    /// </summary>
    /// <param name="nodeName"></param>
    /// <param name="host"></param>
    /// <param name="ruleConfigID"></param>
    protected void DoEntry(string nodeName, BaseEntity host, int ruleConfigID, Dictionary<string,object> args)
    {
        // Enters every direct child named nodeName, in order. The bool returned by OnEntry is
        // ignored.
        var nodes = this.FindChildByExecute(nodeName);
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].OnEntry(host, ruleConfigID, args);
        }
    }

    protected void DoMultiRaise(BaseEntity host, int ruleConfigID, Dictionary<string, object> args, int index)
    {
        // Counts only direct children named 'output'. With children input, output, output, index 1
        // enters the second output. An index at or past that count does nothing.
        var nodes = this.FindChildByExecute("output");
        if (index < nodes.Count)
        {
            nodes[index].OnEntry(host, ruleConfigID, args);
        }
    }

    public virtual void GetEffects(ref List<int> effectList)
    {
        if (null == this.Childs)
        {
            return;
        }

        // The base class adds nothing itself; it only lets overriding nodes further down append to
        // the shared list.
        for (int i = 0; i < this.Childs.Count; i++)
        {
            this.Childs[i].GetEffects(ref effectList);
        }
    }

    #endregion

	#region 服务端方法

	//服务端执行脚本
	public virtual void RunningOnService(long host, long ident, QuickVarList paramlist)
	{
	}

	#endregion

}
