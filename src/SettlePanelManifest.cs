/*
 * Binds the result screen's notice, countdown label, and the win and loss sections by their
 * manifest keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettlePanelManifest {
	[UIManifestComment("notice")]
	public Transform notice; 	// 通知
	[UIManifestComment("exittime")]
	public Text exittime; 	// 退出时间
	[UIManifestComment("wintra")]
	public Transform wintra; 	// 胜利
	[UIManifestComment("failtra")]
	public Transform failtra; 	// 失败
	// Property_Endl
}
