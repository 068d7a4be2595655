/*
 * Holds a chat cell's content text, icon and name text, each labelled for the editor by
 * UIManifestComment.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class ChatInCityCellManifest
{
	///<summary>
	///请使用UIManifestComment进行名字附注，由于Unity资源名不能重复，所以该处名字也不能重复
	///其他结构一样，这个描述在编辑器中会有相关名称显示
	///</summary>
	[UIManifestComment("content")]
	public Text content;
	[UIManifestComment("icon")]
	public SImage icon;
	[UIManifestComment("name")]
	public Text name;
}
