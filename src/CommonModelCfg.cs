/*
 * A model row whose comma-separated SkillBag text Init splits into skillBagArray.
 */
using UnityEngine;
using MsgPack.Serialization;
//tolua_struct

public class CommonModelCfg
{
	public int ID;
	public string Name;
	public string Script;
	public string ModelName;
	public string Controller;
	public float MoveSpeed;
	public int ActiveID;
	public string FosterID;
	public int NeddActive;
	public int AttackID;
	public int REC_combo_skill_rec;
	[MessagePackIgnore]
	public string SkillBag;
	public int NPCType;
	public string Photo;
	public int Level;
	public int WingEffects;
	public int UnlockEquip;
	public int color;
    public int PassiveSkill;
	public int UpLevelID;
    public int UpLevel;
    public string Effect;
    public int IsAddTime;
	public int GrowthItem;
	public int UnlockType;
	public string UnlockText;
	
	public string[] skillBagArray;

	public void Init()
	{
		// With no SkillBag text, skillBagArray stays null rather than empty, so readers must check
		// for null.
		if (string.IsNullOrEmpty(SkillBag))
		{
			return;
		}

		// For example "11,12" gives the two strings "11" and "12"; the entries are not converted
		// to numbers.
		skillBagArray = SkillBag.Split(','); 
	}
}
