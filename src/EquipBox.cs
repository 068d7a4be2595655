/*
 * Links an equipment type name to its slot position.
 */
using UnityEngine;
//tolua_struct
public class EquipBox
{
	public string EquipType;
	public int Pos;
}
