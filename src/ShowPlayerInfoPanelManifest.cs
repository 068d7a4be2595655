/*
 * Binds the player info panel's portrait, text labels, head chooser and chooser preview image by
 * manifest key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShowPlayerInfoPanelManifest {
	[UIManifestComment("icon")]
	public SImage icon; 	// 头像
	[UIManifestComment("name")]
	public Text name; 	// 名字
	[UIManifestComment("id")]
	public Text id; 	// id
	[UIManifestComment("level")]
	public Text level; 	// 等级
	[UIManifestComment("desc")]
	public Text desc; 	// 描述
	/// <summary>
	/// Chooser container that SelectHeadClick and CloseSelectClick show and hide; it is hidden on
	/// start.
	/// </summary>
	[UIManifestComment("change")]
	public Transform change; 	// 改变
	[UIManifestComment("changeimage")]
	public SImage changeimage; 	// 改变图片
	[UIManifestComment("移速加成")]
	public Text moveSpeed; 	// 移速加成
	[UIManifestComment("闪避加成")]
	public Text dodge; 	// 闪避加成
	[UIManifestComment("累计时长")]
	public Text time; 	// 累计时长
	// Property_Endl
}
