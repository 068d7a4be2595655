/*
 * Three record classes each copy one row of a player's table into int fields, reading columns 0, 1
 * and 2 of the given row index once, at construction; EquipRec reads StoreRec, SkinRec reads
 * SkinRec and ColorRec reads NameColorRec.
 */
using UnityEngine;

public class EquipRec {

	public int ID;
	public int TotalBuyNum;
	public int DayBuyNum;
	/// <summary>
	/// The values are copied into ints, so later changes to the player's StoreRec row don't show up
	/// in this object.
	/// </summary>
	public EquipRec(NetObject player, int index)
	{
		ID = player.GetRecordValue("StoreRec", index, 0).GetInt();
		TotalBuyNum = player.GetRecordValue("StoreRec", index, 1).GetInt();
		DayBuyNum = player.GetRecordValue("StoreRec", index, 2).GetInt();
    }
}

public class SkinRec
{
    public int ID;
    public int TotalBuyNum;
    public int IsUse;
    public SkinRec(NetObject player, int index)
    {
        ID = player.GetRecordValue("SkinRec", index, 0).GetInt();
        TotalBuyNum = player.GetRecordValue("SkinRec", index, 1).GetInt();
        IsUse = player.GetRecordValue("SkinRec", index, 2).GetInt();
    }
}

public class ColorRec 
{
    public int ID;
    public int TotalBuyNum;
    public int IsUse;
    /// <summary>
    /// Same column layout as SkinRec, but read from the NameColorRec table.
    /// </summary>
    public ColorRec(NetObject player, int index)
    {
        ID = player.GetRecordValue("NameColorRec", index, 0).GetInt();
        TotalBuyNum = player.GetRecordValue("NameColorRec", index, 1).GetInt();
        IsUse = player.GetRecordValue("NameColorRec", index, 2).GetInt();
    }
}
