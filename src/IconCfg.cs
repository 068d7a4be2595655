/*
 * Pairs an icon asset name with the bundle that holds it.
 */
using UnityEngine;

//tolua_struct

public class IconCfg
{
	public string assetName;
	public string bundleName;
}
