/*
 * One face row: its ID, its picture name and a flag text.
 */
using UnityEngine;

public class FaceCfg
{
	public int ID;
	public string Photo;
	public string flag;
}
