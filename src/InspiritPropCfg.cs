/*
 * A row whose comma-separated SuitProp text Init splits into suitProp; suitProp stays null when
 * the text is empty.
 */
using UnityEngine;
using MsgPack.Serialization;

//tolua_struct
public class InspiritPropCfg
{
	public int ID;
	public int Rank;
	public string RankLevel;
	public string Prop;
	public string Exp;
	[MessagePackIgnore]
	public string SuitProp;

	public string[] suitProp;
	public void Init()
	{
		if (string.IsNullOrEmpty(SuitProp))
		{
			return;
		}
		suitProp = SuitProp.Split(',');
	}
}
