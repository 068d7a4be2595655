/*
 * Represents one pooled entry of the language list. Reset hides its selection mark and zeroes its
 * index, SetInfo sets the icon and stores the index, and SetSelect shows the mark. LangSelect in
 * the settings panel reads the stored index back through Type to learn which language was clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelCellManifest {
	[UIManifestComment("icon")]
	public SImage icon; 	// icon
	[UIManifestComment("select")]
	public Transform select; 	// 选择
	// Property_Endl
}


public class SettingPanelCell : LoopViewPoolCell {
	[UIComponentManifest(typeof(SettingPanelCellManifest))]
	public string paneldata;
	private SettingPanelCellManifest manifest;
	/// <summary>
	/// Index of the language this cell shows. It stays 0 after Reset until SetInfo runs, so an
	/// out-of-range cell reports 0.
	/// </summary>
	private int m_type;

	#region override

	public override void Init ()
	{
		manifest = this.ReadManifest<SettingPanelCellManifest> (paneldata);
	}

	public override void Reset ()
	{
		manifest.select.gameObject.SetActive (false);
		m_type = 0;
	}

	#endregion

	/// <summary>
	/// 设置数据
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="index">Index.</param>
	public void SetInfo(string name,int index){
		manifest.icon.SetSpriteName (name);
		m_type = index;
	}

	/// <summary>
	/// 设置选择
	/// </summary>
	public void SetSelect(){
		manifest.select.gameObject.SetActive (true);
	}

	public int Type{
		get{ return m_type; }
	}
}
