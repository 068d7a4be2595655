/*
 * Shows a win or loss result screen, then leaves after a countdown. OnStart reads a result flag
 * and the reward numbers from Data, shows the matching section and plays its sound. OnUpdate then
 * counts 20 seconds down on a label and sends the leave message when the count runs out. A
 * GET_ADVERT_REWARD server message reveals the notice, which OnStart hides.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SettlePanel : UIBase {

	[UIComponentManifest(typeof(SettlePanelManifest))]
	public string paneldata;
	private SettlePanelManifest manifest;
	/// <summary>
	/// Countdown length in seconds.
	/// </summary>
	private const int timer = 20;
	private float time;
	private bool isstart;

	// 结算类型
	public enum ResultType
	{
		Win = 0,
		Lower = 1
	}

	ResultType m_type;

	#region override

	protected override void Init ()
	{
		manifest = this.ReadManifest<SettlePanelManifest> (paneldata);
	}

	protected override void OnStart ()
	{
		isstart = true;
		ShowNotice (false);
		// Data index 0 is the win flag. A win reads exp, coin and time from indices 1 to 3. A loss
		// first reads dis at 1, then exp, coin and time from 2 to 4.
		if (Data != null && Data.Length > 1) {
			if (Data.GetBool (0)) {
				int exp = Data.GetInt (1);
				int coin = Data.GetInt (2);
				// This local time shadows the countdown field, which is not changed here.
				int time = Data.GetInt (3);
				SetActive (manifest.wintra.gameObject, true);
				SetActive (manifest.failtra.gameObject, false);
				ShowWin (exp, coin, time);
				m_type = ResultType.Win;
				AudioManager.PlayAudio (14, PanelManager.uiCamera.transform);
			} else {
				int dis = Data.GetInt (1);
				int exp = Data.GetInt (2);
				int coin = Data.GetInt (3);
				int time = Data.GetInt (4);
				SetActive (manifest.wintra.gameObject, false);
				SetActive (manifest.failtra.gameObject, true);
				ShowLower (coin, exp, time);
				m_type = ResultType.Lower;
				AudioManager.PlayAudio (13, PanelManager.uiCamera.transform);
			}
		}
	}

	protected override void OnUpdate ()
	{
		if (!isstart) {
			return;
		}
		time += Time.deltaTime;
		// The cast truncates toward zero. After 5.3 s the label shows 14. Between 19 and 21 s it
		// shows 0, because for example 20 - 20.5 = -0.5 becomes 0. Exit fires only once time
		// passes 21.
		int tim = (int)(timer - time);
		if (tim >= 0) {
			SetText (manifest.exittime, string.Format (GetLanguageText("show_exittime"), tim));
		} else {
			ExitCLick (EventTriggerType.PointerClick, null);
			// Clearing the flag stops later updates, so the timer sends the leave message only
			// once.
			isstart = false;
		}
	}

	protected override void Register ()
	{
		NetworkManager.RegisterServerCustom (SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GET_ADVERT_REWARD, GetAdvertCallback);
	}

	protected override void UnRegister ()
	{
		NetworkManager.UnregisterServerCustom (SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GET_ADVERT_REWARD, GetAdvertCallback);
	}

	#endregion

	#region net
	void GetAdvertCallback(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList){
		ShowNotice ();
	}
	#endregion

	#region show
	void ShowNotice(bool isshow = true){
		SetActive (manifest.notice.gameObject, isshow);
	}

	void ShowWin(int exp, int coin, int time){
		// Looks up the text labels by path under the win section, so each of these child paths
		// must exist under wintra.
		Text expText = manifest.wintra.Find ("Exp/text").GetComponent<Text> ();
		Text coinText = manifest.wintra.Find ("Coin/text").GetComponent<Text> ();
		Text timeText = manifest.wintra.Find ("Time/text").GetComponent<Text> ();
		SetText (expText, exp);
		SetText (coinText, coin);
		SetText (timeText, time);
	}

	void ShowLower(int coin, int exp, int time){
		Text expText = manifest.failtra.Find ("Exp/text").GetComponent<Text> ();
		Text coinText = manifest.failtra.Find ("Coin/text").GetComponent<Text> ();
		Text timeText = manifest.failtra.Find ("Time/text").GetComponent<Text> ();
		SetText (expText, exp);
		SetText (coinText, coin);
		SetText (timeText, time);
	}
	#endregion

	#region UI
	public void ExitCLick(EventTriggerType type, GameObject go){
		NetworkManager.SendCustom (CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_LEAVE_CLONE_SCENE);	
	}

	public void DoubleGetClick(EventTriggerType type, GameObject go){
		// Starts a video ad; no reward is applied in this handler.
		ADManager.VideoAD ();
	}

	public void SureClick(EventTriggerType type, GameObject go){
	}
	#endregion
}
