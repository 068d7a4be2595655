/*
 * Lists the settings panel's widgets, each bound through ReadManifest by the key in its
 * UIManifestComment. The hobby section uses music, voice and the low, mid and high toggles. The
 * fuben section uses fubenslider and the fb toggles. The remaining fields serve the language
 * picker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingPanelManifest {
	[UIManifestComment("music")]
	public Slider music; 	// 音乐
	[UIManifestComment("voice")]
	public Slider voice; 	// 音效
	[UIManifestComment("fuben")]
	public Transform fuben; 	// 副本
	[UIManifestComment("hobby")]
	public Transform hobby; 	// 兴趣地图
	[UIManifestComment("fubenslider")]
	public Slider fubenslider; 	// 副本音效
	[UIManifestComment("language")]
	public Transform languageTra; 	// 语音
	[UIManifestComment("horizontalview")]
	public LoopVerticalScrollView scrollView; 	// 选择语言
	[UIManifestComment("selecticon")]
	public SImage selecticon; 	// 选择的语言icon
	[UIManifestComment("selecttext")]
	public Text selecttext; 	// 选择的语言文字
	[UIManifestComment("low")]
	public TriggerListener low; 	// 低级
	[UIManifestComment("mid")]
	public TriggerListener mid; 	// 中等
	[UIManifestComment("high")]
	public TriggerListener high; 	// 高级
	/// <summary>
	/// SetSelect passes the chosen toggle to this group, and fbgroup plays the same role for the fb
	/// toggles.
	/// </summary>
	[UIManifestComment("triggergroup")]
	public TriggerListenerGroup group; 	// 品质组
	[UIManifestComment("fblow")]
	public TriggerListener fblow; 	// 副本低
	[UIManifestComment("fbmid")]
	public TriggerListener fbmid; 	// 副本中
	[UIManifestComment("fbhigh")]
	public TriggerListener fbhigh; 	// 副本高
	[UIManifestComment("fbgroup")]
	public TriggerListenerGroup fbgroup; 	// 副本品质组
}
