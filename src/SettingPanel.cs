/*
 * Drives a settings panel that keeps two volume sliders, a graphics quality level and a language
 * choice in PlayerPrefs and applies each one as it changes. Init binds the manifest and seeds the
 * sliders, and Register attaches the slider callbacks. OnStart uses a single bool in Data to pick
 * which quality section to show, then fills the three-entry language list. The main and fb quality
 * toggles both go through SetQuality and share one stored key. A language pick goes from a list
 * cell to LangSelect, which saves the index, redraws the list and raises a ChangeLanguage event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettingPanel : UIBase {
	[UIComponentManifest(typeof(SettingPanelManifest))]
	public string paneldata;
	private SettingPanelManifest manifest;
	private const string musicVolume = "MusicVolume";
	private const string voiceVolume = "VoiceVolume";
	private const string fubenVolume = "FuBenVolume";
	private const string languageKey = "LangUage";
	private const string qualityKey = "GameQuality";
	/// <summary>
	/// Sprite names for the language entries. Its length of 3 sets the list size in OnStart and the
	/// valid indices in SetBtnInfo and ItemShow, and an index here equals the stored language
	/// value.
	/// </summary>
	private string[] languageIcon = new string[]{"language_small_chn","language_small_eng","language_small_jpn"};
	private Transform m_currentLang;
	private LanguageType m_type;		// 语言类型

	#region override

	protected override void Init ()
	{
		manifest = this.ReadManifest<SettingPanelManifest> (paneldata);
		// The sliders start from the saved volumes, which default to 1 when nothing has been
		// stored yet.
		manifest.music.value = PlayerPrefs.GetFloat (musicVolume,1);
		manifest.voice.value = PlayerPrefs.GetFloat (voiceVolume,1);
		// The list starts empty. OnStart later resumes it with one cell per language icon, and
		// ItemShow fills each cell.
		manifest.scrollView.totalCount = 0;
		manifest.scrollView.ItemShowHandler = ItemShow;
	}

	// 显示画质选择
	void ShowQuality(){
		// Quality defaults to 1, the mid toggle, when nothing is saved.
		int target = PlayerPrefs.GetInt(qualityKey,1);
		SetQuality (target);
		SetSelect (target);
	}

	// 显示画质
	void ShowFBQuality(){
		int target = PlayerPrefs.GetInt(qualityKey,1);
		SetQuality (target);
		SetFBSelect (target);
	}

	// 设置画质
	void SetQuality(int type){
		// Passing false lets Unity hold back expensive changes such as anti-aliasing for now. The
		// level is then saved so both quality sections read it back.
		QualitySettings.SetQualityLevel (type, false);
		PlayerPrefs.SetInt (qualityKey, type);
	}

	// "设置选择
	void SetSelect(int type){
		TriggerListener listener = null;
		// Levels 0, 1 and 2 map to the low, mid and high toggles, and only high also sets the
		// target frame rate to 60.
		switch (type) {
		case 0:
			listener = manifest.low;
			break;
		case 1:
			listener = manifest.mid;
			break;
		case 2:
			listener = manifest.high;
			Application.targetFrameRate = 60;
			break;
		default:
			break;
		}
		manifest.group.SelectTrigger (listener);
		if (listener != null) {
			listener.Selected = true;
		}
		// Reuses the click handler to apply the chosen level, so on this path SetQuality runs
		// twice with the same value.
		ToggleClick (EventTriggerType.PointerDown,listener.gameObject);
	}

	// "设置副本选择
	void SetFBSelect(int type){
		TriggerListener listener = null;
		switch (type) {
		case 0:
			listener = manifest.fblow;
			break;
		case 1:
			listener = manifest.fbmid;
			break;
		case 2:
			listener = manifest.fbhigh;
			break;
		default:
			break;
		}
		manifest.fbgroup.SelectTrigger (listener);
		if (listener != null) {
			listener.Selected = true;
		}
		// Like SetSelect, this reapplies the level through the click handler, so SetQuality runs
		// twice with the same value.
		FBToggleClick (EventTriggerType.PointerDown,listener.gameObject);
	}

	/// <summary>
	/// 选择按钮的点击
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void ToggleClick(EventTriggerType type, GameObject go){
		// Matches the object against the three toggles by reference. Any other object leaves
		// quality untouched, and the event type is ignored.
		if (go == manifest.low.gameObject) {
			SetQuality (0);
		} else if (go == manifest.mid.gameObject) {
			SetQuality (1);
		} else if (go == manifest.high.gameObject) {
			SetQuality (2);
		}
	}

	/// <summary>
	/// 副本选择按钮的点击
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void FBToggleClick(EventTriggerType type, GameObject go){
		// Uses the same mapping as ToggleClick but for the fb toggles, and writes the same stored
		// quality key, so choices here and in the main section overwrite each other.
		if (go == manifest.fblow.gameObject) {
			SetQuality (0);
		} else if (go == manifest.fbmid.gameObject) {
			SetQuality (1);
		} else if (go == manifest.fbhigh.gameObject) {
			SetQuality (2);
		}
	}


	private void MusicValueCallBack(float value){
		// Saving on every change keeps the stored value, which Init reloads, in step with
		// AudioManager.
		PlayerPrefs.SetFloat (musicVolume, value);
		AudioManager.SetMusicVolume (value);
	}

	private void AudioValueCallBack(float value){
		PlayerPrefs.SetFloat (voiceVolume, value);
		AudioManager.SetAudioVolume (value);
	}

	/// <summary>
	/// Reads and writes the same key as the voice slider, so both sliders track one stored value;
	/// OnStart also loads fubenslider from that key.
	/// </summary>
	private void FubenAudioCallBakc(float value){
		PlayerPrefs.SetFloat (voiceVolume, value);
		AudioManager.SetAudioVolume (value);
	}

	void SetBtnInfo (int type){
		// Indices past the last icon (above 2) leave the button unchanged. Valid indices are cast
		// directly to LanguageType to get the text.
		if (type > languageIcon.Length - 1) {
			return;
		}
		manifest.selecticon.SetSpriteName (languageIcon [type]);
		SetText (manifest.selecttext, (LanguageType)type);
	}

	#endregion

	/// <summary>
	/// 项的显示
	/// </summary>
	/// <param name="cell">Cell.</param>
	/// <param name="index">Index.</param>
	void ItemShow(LoopViewPoolCell cell,int index){
		SettingPanelCell languageCell = cell as SettingPanelCell;
		// Cells are pooled, so Reset first clears any selection mark left from an earlier index,
		// before the range check and refill.
		languageCell.Reset ();
		if (index > languageIcon.Length - 1) {
			return;
		}
		languageCell.SetInfo (languageIcon [index], index);
		// Marks the cell whose index equals the saved language, or index 0 when nothing is saved.
		// For example, a saved 2 marks only the third cell.
		if (PlayerPrefs.HasKey (languageKey)) {
			int type = PlayerPrefs.GetInt (languageKey);
			if (index == type) {
				languageCell.SetSelect ();
			}
		} else {
			if (index == 0) {
				languageCell.SetSelect ();
			}
		}
	}

	protected override void OnStart ()
	{
		// Only a Data list holding exactly one bool chooses a section. True shows fuben with its
		// slider and the fb toggles; false shows hobby with the main toggles. Otherwise both
		// sections keep their prefab state and no quality is applied.
		if (Data != null && Data.Length == 1) {
			if (Data.GetBool (0)) {
				SetActive (manifest.hobby.gameObject, false);
				SetActive (manifest.fuben.gameObject, true);
				manifest.fubenslider.value = PlayerPrefs.GetFloat (voiceVolume, 1);
				ShowFBQuality ();
			}else	{
				SetActive (manifest.hobby.gameObject, true);
				SetActive (manifest.fuben.gameObject, false);
				ShowQuality ();
			}
		}
		// The language list always starts hidden, and the button shows the saved language, which
		// defaults to 0.
		CloseLanguage (EventTriggerType.PointerClick,null);
		int type = PlayerPrefs.GetInt (languageKey, 0);
		SetBtnInfo (type);
		manifest.scrollView.Resume (languageIcon.Length);
	}

	protected override void Register ()
	{
		// Register and UnRegister pass the same method groups, so each RemoveListener matches the
		// earlier AddListener.
		manifest.music.onValueChanged.AddListener (MusicValueCallBack);
		manifest.voice.onValueChanged.AddListener (AudioValueCallBack);
		manifest.fubenslider.onValueChanged.AddListener (FubenAudioCallBakc);
	}

	protected override void UnRegister ()
	{
		manifest.music.onValueChanged.RemoveListener (MusicValueCallBack);
		manifest.voice.onValueChanged.RemoveListener (AudioValueCallBack);
		manifest.fubenslider.onValueChanged.RemoveListener (FubenAudioCallBakc);
	}

	public void CloseClick(EventTriggerType type, GameObject go){
		PanelManager.ClosePanel ("SettingPanel", true);
	}

	public void ExitClick(EventTriggerType type, GameObject go){
		NetworkManager.SendCustom (CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_CLONE_FAILURE);
	}

	public void QuitClick(EventTriggerType type, GameObject go){
		Application.Quit ();
	}

	/// <summary>
	/// 打开语言选择
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void LangUageClick(EventTriggerType type, GameObject go){
		manifest.languageTra.gameObject.SetActive (true);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void CloseLanguage(EventTriggerType type, GameObject go){
		manifest.languageTra.gameObject.SetActive (false);
	}

	/// <summary>
	/// 语言的选择
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="go">Go.</param>
	public void LangSelect(EventTriggerType type, GameObject go){
		// The clicked object must be a direct child of a SettingPanelCell; otherwise the click is
		// ignored.
		SettingPanelCell cell = go.transform.parent.GetComponent<SettingPanelCell> ();
		if (cell == null) {
			return;
		}
		int language = cell.Type;
		// The key is saved before Refresh because ItemShow reads it when cells are redrawn.
		PlayerPrefs.SetInt (languageKey, language);
		manifest.scrollView.Refresh ();
		QuickVarList varlist = QuickVarList.Get();
		varlist.AddInt (language);
		// Listeners receive the new language index as the first int in the var list.
		GameEventManager.RaiseEvent (GameEventTypes.ChangeLanguage,varlist);
		SetBtnInfo (language);
	}

	public void Logout(){
		EventHandle.onLogout ();
	}
}
