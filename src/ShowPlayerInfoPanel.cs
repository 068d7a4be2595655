/*
 * Shows the main player's properties, read by name from its NetObject in OnStart, and lets the
 * player preview and apply a head picture. Init caches the player and the role config loader. The
 * portrait comes from the role's config. Picks in the chooser only change the shown sprites;
 * nothing is stored or sent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 显示玩家信息UI
/// </summary>
public class ShowPlayerInfoPanel : UIBase {
	[UIComponentManifest(typeof(ShowPlayerInfoPanelManifest))]
	public string paneldata;
	private ShowPlayerInfoPanelManifest manifest;
	private string m_headName = string.Empty;
	NetObject m_player;
	private RoleKeyCfgLoader loader;

	protected override void Init ()
	{
		manifest = this.ReadManifest<ShowPlayerInfoPanelManifest> (paneldata);
		m_player = NetObjectManager.MainPlayer;
		loader = ConfigManager.Get<RoleKeyCfgLoader> ();
	}

	protected override void OnStart ()
	{
		InitPlayerInfo ();
		SetDesc ();
		CloseSelectClick (EventTriggerType.PointerClick, null);
	}

	void InitPlayerInfo(){
		string name = m_player.GetPropString ("Name", "");
		SetText (manifest.name, name);
		int level = m_player.GetPropInt ("Level", 0);
		SetText (manifest.level, level);
		int id = m_player.GetPropInt ("RGuid", 0);

		float MoveSpeedMul = m_player.GetPropFloat("MoveSpeedMul", 0f);
		// Scales the multiplier to a percent, so 0.25 shows as 25%.
		manifest.moveSpeed.text =  (MoveSpeedMul*100).ToString()+"%";
		float DodgeProbAdd = m_player.GetPropFloat("DodgeProbAdd", 0f);
		float DodgeProb = m_player.GetPropFloat("DodgeProb", 0f);
		// Base and added dodge are summed before scaling, so 0.25 and 0.25 show as 50%.
		manifest.dodge.text = ((DodgeProb+DodgeProbAdd)*100).ToString()+"%";
		long LoginTime = m_player.GetPropLong("LoginTime", 0L);
		// Time since login, taken from the server clock. It is divided by 1000 with integer
		// truncation and labelled in seconds, so 125400 shows as 125.
		long OnlineTime = ServerTimeManager.GetServerTime() - LoginTime;
		OnlineTime /=1000;
		manifest.time.text = OnlineTime.ToString()+" Second";
		Debug.Log(OnlineTime);
		SetText (manifest.id, id);
		// If the role key has no config, both sprites keep their prefab image.
		RoleKeyCfg roleCfg = loader.GetConfig (m_player.GetPropInt ("RoleKey", 0));
		if (roleCfg != null) {
			manifest.icon.SetSpriteName (roleCfg.Photo);
			// 当前头像，直接显示改变的图片
			manifest.changeimage.SetSpriteName (roleCfg.Photo);
		}
	}

	/// <summary>
	/// Shows current HP, or 0 if the property is missing.
	/// </summary>
	void SetDesc(){
		int life = m_player.GetPropInt ("HP", 0);

		manifest.desc.text = life.ToString ();
	}

	public void CLose_click(EventTriggerType type, GameObject go){
		PanelManager.ClosePanel ("ShowPlayerInfoPanel", true);
	}

	/// <summary>
	/// 选择头像
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void SelectHeadClick(EventTriggerType type, GameObject go){
		SetActive (manifest.change.gameObject, true);
	}

	/// <summary>
	/// 关闭选择头像
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void CloseSelectClick(EventTriggerType type, GameObject go){
		SetActive (manifest.change.gameObject, false);
	}

	/// <summary>
	/// 切换头像
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void ChangeHeadClick(EventTriggerType type, GameObject go){
		// The clicked object's name is also used as the sprite name, so chooser buttons must be
		// named after their sprites.
		string headName = go.name;
		manifest.changeimage.SetSpriteName (headName);
		// The name is kept until OkClick copies it onto the main icon. Closing the chooser any
		// other way leaves the icon unchanged.
		m_headName = headName;
	}

	/// <summary>
	/// 切换确定
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void OkClick(EventTriggerType type, GameObject go){
		CloseSelectClick (EventTriggerType.PointerClick, null);
		// 单独显示头像信息
		manifest.icon.SetSpriteName (m_headName);
	}
}
