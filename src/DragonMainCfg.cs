/*
 * A dragon row whose raw text columns Init parses into the activation item, the conditions, the
 * base stats and the skill requirements. Init must run before those parsed fields are read, and
 * only once, because it appends to skillList.
 */
using System.Collections.Generic;
using UnityEngine;
using MsgPack.Serialization;
//tolua_struct

public class DragonMainCfg
{
    public int ID;

    public string Photo;

    public string ModelName;

    public string ControllerName;

    [MessagePackIgnore()]
    public string OpenNeedItem;

    [MessagePackIgnore()]
    public string OpenCondition;

    public int MaxLevel;

    [MessagePackIgnore()]
    public string BaseProp;

    public List<int[]> skillList = new List<int[]>();

    [MessagePackIgnore()]
    public string DeblockingSkill;

    public string SkinName;

    //======================以下是脚本处理数据==========================

    public int itemId;  //激活物品所需ID
    public int needNum; //激活物品数量
    public int[] openCondition; //激活条件 
    public string openCondition2; //需求的VIP等级
    public long[] baseProP; //初始属性
    public int strSkillLength;//技能配置列表长度
    public void Init()
    {
        //激活物品
        if (!string.IsNullOrEmpty(OpenNeedItem))
        {
            // Only an exact pair such as "101,5" sets itemId to 101 and needNum to 5; any other
            // part count leaves both at 0.
            string[] parts = OpenNeedItem.Split(',');   //道具激活
            if (parts.Length == 2)
            {
                itemId = GameConvert.IntConvert(parts[0]);
                needNum = GameConvert.IntConvert(parts[1]);
            }
        }
        //激活条件
        if (!string.IsNullOrEmpty(OpenCondition))
        {
            // Each part is converted and kept, so "3,5" gives openCondition [3,5]. The second part
            // is also kept as raw text in openCondition2.
            string[] parts = OpenCondition.Split(',');
            List<int> tempList = new List<int>();
            for (int i = 0; i < parts.Length; i++)
            {
                int value = GameConvert.IntConvert(parts[i]);
                if (i == 1)
                {
                    openCondition2 = parts[i];// 需求VIP等级
                }
                tempList.Add(value);
            }
            openCondition = tempList.ToArray();
        }

        //# 初始属性
        if (!string.IsNullOrEmpty(BaseProp))
        {
            // Every comma part becomes a long, in column order.
            string[] parts = BaseProp.Split(',');
            List<long> values = new List<long>();
            for (int i = 0; i < parts.Length; i++)
            {
                values.Add(GameConvert.LongConvert(parts[i]));
            }
            baseProP = values.ToArray();
        }

        //# 激活技能
        if (!string.IsNullOrEmpty(DeblockingSkill))
        {
            // Entries are separated by ';' and each holds two comma-separated numbers. For example
            // "1001,1;1002,2" gives strSkillLength 2 and skillList [1001,1], [1002,2]. An entry
            // with fewer than two parts throws IndexOutOfRangeException.
            string[] entries = DeblockingSkill.Split(';');
            strSkillLength = entries.Length;
            for (int i = 0; i < entries.Length; i++)
            {
                string[] arr = entries[i].Split(',');
                // This local itemId shadows the field, so the activation item set earlier is not
                // changed.
                int itemId = GameConvert.IntConvert(arr[0]);
                int num = GameConvert.IntConvert(arr[1]);
                int[] itemArray = new int[2] { itemId, num };  // 激活技能的需求技能
                skillList.Add(itemArray);
            }

        }
    }


}
