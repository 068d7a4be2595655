/*
 * Shows the matchmaking wait. OnStart takes the player counts and seconds from the list HobbyPanel
 * builds, and the server later updates the counts and resets the countdown. Update counts down
 * locally and spins the gear. In the last 3 seconds the exit button hides and CloseClick stops
 * sending the quit request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class MatchPanel : UIBase
{
    [UIComponentManifest(typeof(MatchPanelManifest))]
    public string paneldata = null;
    MatchPanelManifest manifest = null;
    int m_time;
    float m_timer;

    //界面初始化
    protected override void Init()
    {
        manifest = this.ReadManifest<MatchPanelManifest>(paneldata);
    }
    //界面显示显示时调用
    protected override void OnStart()
    {
        m_timer = 0;
        m_time = 0;
        iscanexit = true;
        SetActive(manifest.xButton.gameObject, true);
        // Without Data m_time stays 0, so the first Update computes 0, shows it and hides the exit
        // button at once.
        if (Data != null)
        {
            int realCount = Data.GetInt(0);
            int count = Data.GetInt(1);
            m_time = Data.GetInt(2);
            SetText(manifest.time, string.Format(GetLanguageText("matchtime"), m_time));
            SetText(manifest.count, realCount + "/" + count);
        }
    }
    //注册网络通讯协议
    protected override void Register()
    {
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_REFRESH, MatchRefreshCallBack);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_TIME, MatchTimeRefreshCallBack);
        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, ExitScene);
    }
    void ExitScene(GameEventTypes type, QuickVarList varlist)
    {
        PanelManager.ClosePanel("MatchPanel", true);
    }
    /// <summary>
    /// 匹配成功刷新界面回调
    /// </summary>
    void MatchRefreshCallBack(SERVER_CUSTOM_MESSAGE_ENUM type, QuickVarList varlist)
    {
        int realCount = varlist.GetInt(1);
        int count = varlist.GetInt(2);
        SetText(manifest.count, realCount + "/" + count);
    }
    /// <summary>
    /// 刷新匹配时间的回调
    /// </summary>
    void MatchTimeRefreshCallBack(SERVER_CUSTOM_MESSAGE_ENUM type, QuickVarList varlist)
    {
        int time = varlist.GetInt(1);
        // Restarting m_timer makes the new time count from now; iscanexit is not restored, so a
        // hidden exit button stays hidden until OnStart.
        m_timer = 0;
        m_time = time;
    }
    //取消注册网络通讯协议
    protected override void UnRegister()
    {
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_REFRESH, MatchRefreshCallBack);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_WORLD_MATCH_TIME, MatchTimeRefreshCallBack);
        GameEventManager.UnregisterEvent(GameEventTypes.ExitScene, ExitScene);
    }

    void FixedUpdata()
    {
        
    }

    void Update()
    {
        //齿轮旋转动画
        manifest.gear.gameObject.transform.RotateAround(manifest.gear.position, Vector3.back, 2);
        m_timer += Time.deltaTime;
        //剩余时间
        int time = (int)(m_time - m_timer);
        if (time >= 0)
        {
            SetText(manifest.time, string.Format(GetLanguageText("matchtime"), time));
            if (time <= 3 && iscanexit)
            {
                iscanexit = false;
                SetActive(manifest.xButton.gameObject, false);
            }

        }
    }

    /// <summary> 退出匹配 </summary>
    public void CloseClick(EventTriggerType type, GameObject go)
    {
        // Once the countdown reaches 3, the quit request is no longer sent even if the button is
        // pressed.
        if (!iscanexit)
        {
            return;
        }
        NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_QUIT_WORLD);
        PanelManager.ClosePanel("MatchPanel", true);
    }

    private bool iscanexit = true;

}
