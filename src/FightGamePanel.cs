/*
 * Runs the in-match HUD of a networked game scene: the scene title and logo, a diamond count, a
 * remaining-time counter with a last-seconds warning, three skill slots, a jump button and a
 * scrolling list of every role's name, state and hp. Init caches the manifest and config loaders,
 * and OnStart fills each widget. Register hooks player property changes, three server custom
 * messages and the scene's RoleStateRec record, and UnRegister releases the same handlers.
 * roleList mirrors that record and feeds the list cells. TeamRGuidList, built when the enter tip
 * arrives, is the ring of roles the spectate button moves the camera through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class FightGamePanel : UIBase
{
    #region Public Fields

    /// <summary>
    /// Manifest data that ReadManifest turns into the FightGameManifest of widget references used
    /// by every method below.
    /// </summary>
    [UIComponentManifest(typeof(FightGameManifest))]
    public string paneldata;

    #endregion Public Fields


    #region Protected Methods

    protected override void Init()
    {
        manifest = ReadManifest<FightGameManifest>(paneldata);
        // m_player is the network object used for property reads and change events; m_playerEntity
        // is the scene entity used for jumping and as the camera target.
        m_player = NetObjectManager.MainPlayer;
        m_playerEntity = EntityManager.MainPlayer;
        fightLoader = ConfigManager.Get<FightSkillCfgLoader>();
        capitalLoader = ConfigManager.Get<CapitalCfgLoader>();
        sceneLoader = ConfigManager.Get<SceneListCfgLoader>();
        roleLoader = ConfigManager.Get<RoleKeyCfgLoader>();
        audioLoader = ConfigManager.Get<RoleAudioCfgLoader>();
        languageLoader = ConfigManager.Get<LanguageChangeCfgLoader>();
        AdPorpCfgLoader = ConfigManager.Get<AdPorpCfgLoader>();
        fightlist = fightLoader.GetFightList();
        // The role list starts empty and is sized in InitGameRoleInfo; ItemShow is the callback
        // the scroll view uses to fill each visible cell.
        manifest.control.totalCount = 0;
        manifest.control.ItemShowHandler = ItemShow;

        // Cached once here for spectating; SetDieCamera and SetNotStopCamera look the component up
        // again on each call.
        controller = EntityManager.MainPlayer.GetComponent<FixedCamThirdPersonController>();
    }


    protected override void OnStart()
    {
        m_scene = NetObjectManager.Scene;
        // Reset on each showing. timer starts at 1 against a lasttime of 0, so the first warning
        // frame beeps at once (1 - 0 >= 1). isstart lets OnUpdate tick the clock.
        timer = 1.0f;
        lasttime = 0;
        isstart = true;
        m_index = 0;
        SetActive(manifest.bg.gameObject, true);
        InitBgInfo();
        InitGameInfo();
        InitSkillInfo();
        SetJumpIcon();
        InitGameRoleInfo();
        AudioManager.PlayAudio(30, PanelManager.uiCamera.transform);

        // The spectate button stays hidden until the enter tip finds at least one other role.
        SetActive(manifest.witness.gameObject, false);
    }

    void InitBgInfo()
    {
        SceneListCfg cfg = sceneLoader.GetConfig(NetObjectManager.Scene.ConfigID);

        // Without a scene config the logo keeps whatever sprite it already had.
        if (cfg == null)
            return;

        Transform icon = manifest.bg.Find("icon");
        SImage icon_image = icon.GetComponent<SImage>();

        if (icon_image != null)
        {
            // The logo sprite name is the lowercased scene name with "sence" cut out, so a scene
            // named "RaceSence" gives "logo_race". Only the exact name "JumpSence" keeps the
            // suffix, giving "logo_jumpsence".
            string name = cfg.Name.ToLower().Replace("sence", "");
            if (cfg.Name.Equals("JumpSence"))
                name = cfg.Name.ToLower();
            icon_image.SetSpriteName("logo_" + name);
        }
    }
    void InitGameRoleInfo()
    {
        // Rebuilt from scratch so a second showing does not append duplicates. The columns are 0
        // rguid, 1 name, 2 state and 3 hp, the same layout RecoreChangeCallBack reads.
        roleList.Clear();
        int rownum = m_scene.GetRecordRowNum(roleStateRec);

        for (int i = 0; i < rownum; i++)
        {
            long rguid = m_scene.GetRecordValue(roleStateRec, i, 0).GetLong();

            string name = m_scene.GetRecordValue(roleStateRec, i, 1).GetString();

            int state = m_scene.GetRecordValue(roleStateRec, i, 2).GetInt();

            int hp = m_scene.GetRecordValue(roleStateRec, i, 3).GetInt();

            FightRoleInfo item = new FightRoleInfo(name, state, hp, rguid);
            roleList.Add(item);
        }
        // Resizes the scroll view to one cell per row; the view then calls ItemShow for the
        // visible cells.
        manifest.control.Resume(roleList.Count);
    }
    void SendJoinRoomInfo()
    {
        using (QuickVarList paramlist = QuickVarList.Get())
        {
            // Packs two ints and the localized join_game text and hands them to the chat module to
            // send.
            paramlist.AddInt32(2);
            paramlist.AddInt32(0);
            paramlist.AddString(GetLanguageText("join_game"));
            ChatModuleManager.SendToServerChat(paramlist);
        }
    }
    void ItemShow(LoopViewPoolCell cell, int index)
    {
        ChatContentCell item = cell as ChatContentCell;

        // Takes the FightGamePanelCell from the pooled chat cell, falling back to its first child.
        // It is cleared before filling so a reused cell shows nothing of its previous row.
        FightGamePanelCell roleCell = item.GetComponentInChildren<FightGamePanelCell>();
        if (roleCell == null)
        {
            roleCell = item.GetChild<FightGamePanelCell>(0);
        }
        roleCell.Reset();

        // Cells past the end of roleList stay blank after the reset.
        if (index > roleList.Count - 1)
            return;

        FightRoleInfo fightrole = roleList[index];
        // State 1 shows a live countdown, so the cell gets the raw localized format and fills in
        // the seconds itself each frame. The language comes from the "LangUage" preference: 0
        // Chinese, 1 English, 2 Japanese. Any other value leaves the key "state_1" itself as the
        // format.
        if (fightrole.state == 1)
        {
            string format = "state_1";
            switch (PlayerPrefs.GetInt("LangUage", 0))
            {
                case 0:
                    format = languageLoader.GetChinese(format);
                    break;
                case 1:
                    format = languageLoader.GetEnglish(format);
                    break;
                case 2:
                    format = languageLoader.GetJapanese(format);
                    break;
            }
            roleCell.SetFormat(format);
        }
        else
        {
            // Other states are static text looked up by the key "state_" plus the number; for
            // example, state 2 uses "state_2".
            SetLangUageText(roleCell.Manifest.state, "state_" + fightrole.state);
        }
        roleCell.SetState(fightrole.state);

        roleCell.SetInfo(fightrole.name, fightrole.hp);
        item.LayoutRebuild();
    }
    protected override void Register()
    {
        m_player.RegisterPropertyChange(PropChange);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_TIPS, CloneSceneTipsCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_RESULT, CloneSceneResultCallback);
        NetworkManager.RegisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GET_ITEM, GetItemCallBack);
        m_scene.RegisterRecordChange(roleStateRec, RecoreChangeCallBack);
    }

    private void GetItemCallBack(SERVER_CUSTOM_MESSAGE_ENUM msgtype, QuickVarList varlist)
    {
        using (QuickVarList paramlist = QuickVarList.Get())
        {
            // Slot 1 holds "id,num" pairs joined by ';', flattened here into the int list
            // GetItemPanel reads two at a time. For example, "1001,2;1002,5;" becomes 1001, 2,
            // 1002, 5, and the empty piece after the last ';' is skipped.
            string str = varlist.GetString(1);
            string[] parse = str.Split(';');
            foreach(var tmp in parse)
            {
                if (tmp == "")
                    continue;
                string[] attr = tmp.Split(',');
                paramlist.AddInt(int.Parse(attr[0]));
                paramlist.AddInt(int.Parse(attr[1]));
            }
            PanelManager.OpenPanel("GetItemPanel", UILAYER.NORMAL, paramlist);
        }
    }

    /// <summary>
    /// Spectate button: it shows the role at m_index, wrapping to 0 past the end, then moves
    /// m_index on for the next press. A role whose entity is not loaded is skipped by advancing and
    /// trying again.
    /// </summary>
    public void WitnessBattleClick(EventTriggerType type, GameObject go)
    {
        if (m_index > TeamRGuidList.Count - 1)
            m_index = 0;

        long guid = TeamRGuidList[m_index];
        var entity = EntityManager.FindEntityByRguid<BaseEntity>(guid);
        if (entity != null)
        {
            if (controller != null)
            {
                controller.SetControlTarget(entity, SceneManager.mainCamera);
            }
        }
        else
        {
            m_index++;
            // Moves on only while some listed guid has a loaded entity; with none, the camera stays.
            if (TeamRGuidList.Exists(rguid => EntityManager.FindEntityByRguid<BaseEntity>(rguid) != null))
                WitnessBattleClick(EventTriggerType.PointerDown, null);
            return;
        }
        m_index++;
    }

    /// <summary>
    /// Returns the rguids of roles still in play (any state other than 2 or 3), with the main
    /// player's own rguid appended last whatever its state, so cycling comes back to the player.
    /// For example, rows A(0), self(0), B(3) give [A, self]. A player with no row yields only the
    /// others.
    /// </summary>
    List<long> GetOtherRole()
    {
        long main_rguid = m_player.GetPropLong("RGuid", 0);
        FightRoleInfo info = null;

        List<long> roles = new List<long>();
        for (int i = 0; i < roleList.Count; i++)
        {
            var role = roleList[i];
            if (role != null && role.rguid == main_rguid)
            {
                info = role;
            }
            else if (role != null && role.state != 2 && role.state != 3)
            {
                roles.Add(role.rguid);
            }
        }
        if (info != null)
            roles.Add(info.rguid);
        return roles;
    }
    /// <summary>
    /// Keeps roleList and the scroll view in step with RoleStateRec. An added row is read in full
    /// and appended, so roleList follows the record's order only as long as rows arrive in that
    /// order.
    /// </summary>
    void RecoreChangeCallBack(NetObject netObj, string recordName, NetObjectRecordChangeTypes changeType, int row, int column, System.Object oldValue)
    {
        switch (changeType)
        {
            case NetObjectRecordChangeTypes.AddRow:
                {
                    long rguid = m_scene.GetRecordValue(roleStateRec, row, 0).GetLong();
                    string name = m_scene.GetRecordValue(roleStateRec, row, 1).GetString();
                    int state = m_scene.GetRecordValue(roleStateRec, row, 2).GetInt();
                    int hp = m_scene.GetRecordValue(roleStateRec, row, 3).GetInt();

                    FightRoleInfo item = new FightRoleInfo(name, state, hp, rguid);
                    roleList.Add(item);
                    manifest.control.Add();
                }
                break;
            case NetObjectRecordChangeTypes.SetValue:
                {
                    // A changed cell is applied to the role found by the rguid in column 0. The
                    // row index is only checked against roleList's length and used to pick the
                    // cell to refresh.
                    if (row > roleList.Count - 1)
                        return;

                    long rguid = m_scene.GetRecordValue(roleStateRec, row, 0).GetLong();
                    FightRoleInfo role = GetRoleByRGuid(rguid);

                    if (role == null)
                        return;

                    // Column 2 is the state and column 3 the hp; a change to any other column
                    // still refreshes the cell.
                    if (column == 2)
                    {
                        int state = m_scene.GetRecordValue(roleStateRec, row, column).GetInt();

                        role.state = state;

                        // States 2 and 3 drop a role from spectating; with two or fewer left,
                        // spectating ends and the camera returns to the main player. Before the
                        // enter tip fills TeamRGuidList there is no spectating to drop from.
                        if ((state == 2 || state == 3) && TeamRGuidList.Count > 0)
                        {
                            // The index wraps as in WitnessBattleClick, which moves it on past the
                            // role it watches: the watched role is the one before it (before the
                            // first click, the main player, listed last).
                            if (m_index > TeamRGuidList.Count - 1)
                                m_index = 0;
                            // For example, with [A, B, self] and m_index 1 after A was shown, (1 +
                            // 3 - 1) % 3 = 0 picks A. With m_index 0 the pick is index 2, the main
                            // player.
                            long guid = TeamRGuidList[(m_index + TeamRGuidList.Count - 1) % TeamRGuidList.Count];
                            if (TeamRGuidList.Count <= 2)
                            {
                                SetActive(manifest.witness.gameObject, false);
                                controller.SetControlTarget(EntityManager.MainPlayer, SceneManager.mainCamera);
                            }
                            else if (guid == rguid)
                            {
                                WitnessBattleClick(EventTriggerType.PointerDown, null);
                            }
                            // The roles after this one move up, and the index with them when it
                            // was past this one.
                            int listed = TeamRGuidList.IndexOf(rguid);
                            // For example, with [A, B, C, self], m_index 3 and A dropping: A sits
                            // at 0 < 3, so m_index becomes 2 and still points at self once A is
                            // removed.
                            if (listed > -1 && listed < m_index)
                                m_index--;
                            TeamRGuidList.Remove(rguid);
                        }
                    }
                    else if(column == 3)
                    {
                        int hp = m_scene.GetRecordValue(roleStateRec, row, column).GetInt();
                        role.hp = hp;
                    }
                    // Redraws only the cell for this row.
                    manifest.control.Refresh(row);
                }
                break;
            case NetObjectRecordChangeTypes.RemoveRow:
                break;
        }
    }
    /// <summary>
    /// Linear search: the first role with that rguid wins, and null means no match.
    /// </summary>
    FightRoleInfo GetRoleByRGuid(long rguid)
    {
        foreach (var tmp in roleList)
        {
            if (tmp.rguid == rguid)
                return tmp;
        }
        return null;
    }
    void CloneSceneTipsCallback(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // The int in slot 1 selects the SceneTips case.
        int type = varList.GetInt(1);

        SceneTips result = (SceneTips)type;

        switch (result)
        {
            case SceneTips.SceneTips_In:  //进入副本
                // On entering, this plays the enter sound and effect and opens CarnetTipPanel with
                // false plus the tip's int from slot 2. It then builds the spectate ring, whose
                // button shows only with more than one entry, meaning at least one other role
                // besides the player.
                AudioManager.PlayAudio(58, PanelManager.uiCamera.transform);
                EffectManager.Play(5000007, EntityManager.MainPlayer, EntityManager.MainPlayer.transform, 0, EffectRuntimeQuality.High);
                using (QuickVarList paramlist = QuickVarList.Get())
                {
                    paramlist.AddBool(false);
                    int datatype = varList.GetInt(2);
                    paramlist.AddInt(datatype);
                    PanelManager.OpenPanel("CarnetTipPanel", UILAYER.NORMAL, paramlist);

                    int state = m_player.GetPropInt("HasBuyIAD", 0);
                    TeamRGuidList = GetOtherRole();
                    Debug.Log("观战人数" + TeamRGuidList.Count);
                    if (TeamRGuidList.Count > 1)
                        SetActive(manifest.witness.gameObject, true);

                    // Turns off OnUpdate's last-seconds warning for the rest of this showing.
                    IsShowHint = false;
                    Debug.Log("广告权限状态"+state);
                    // A player whose HasBuyIAD is 1 gets no ad. The break leaves both the using,
                    // which still disposes paramlist, and the switch.
                    if (state == 1)//会员
                        break;
                    // Otherwise an interstitial ad loads two seconds later through LoadEndAD.
                    StartCoroutine(LoadEndAD());
                }
                break;
            case SceneTips.SceneTips_Prepare: //开始匹配进入相应场景
                using (QuickVarList prepareList = QuickVarList.Get())
                {
                    prepareList.AddBool(true);
                    PanelManager.OpenPanel("CarnetTipPanel", UILAYER.NORMAL, varList);
                }
                break;
            case SceneTips.SceneTips_Out:
                break;
            default:
                break;
        }
    }
    IEnumerator LoadEndAD()
    {
        yield return new WaitForSeconds(2.0f);
        Debug.Log("加载终点广告");
        ADManager.LoadInterstitialAD();
        yield break;
    }
    void CloneSceneResultCallback(SERVER_CUSTOM_MESSAGE_ENUM msgType, QuickVarList varList)
    {
        // Slots 1 to 5 hold the result type, ID, time used, stars and a fifth value. Failure sends
        // false, ID, time, star and the fifth value. Success sends true, star, time and the fifth
        // value with no ID, so the leading bool tells SettlePanel which layout follows.
        int type = varList.GetInt(1);

        int ID = varList.GetInt(2);
        int timeUsed = varList.GetInt(3);
        int star = varList.GetInt(4);
        int express = varList.GetInt(5);

        SceneResult result = (SceneResult)type;

        switch (result)
        {
            case SceneResult.SceneResult_Failure:
                using (QuickVarList paramlist = QuickVarList.Get())
                {
                    paramlist.AddBool(false);
                    paramlist.AddInt(ID);
                    paramlist.AddInt(timeUsed);
                    paramlist.AddInt(star);
                    paramlist.Add(express);
                    PanelManager.OpenPanel("SettlePanel", UILAYER.NORMAL, paramlist);
                }
                break;
            case SceneResult.SceneResult_Success:
                using (QuickVarList paramlist = QuickVarList.Get())
                {
                    paramlist.AddBool(true);
                    paramlist.AddInt(star);
                    paramlist.AddInt(timeUsed);
                    paramlist.Add(express);
                    PanelManager.OpenPanel("SettlePanel", UILAYER.NORMAL, paramlist);
                }
                break;
            case SceneResult.SceneResult_Init:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the jump button only in jump, saw or bridge scene types. With no config for the scene
    /// the button stays hidden.
    /// </summary>
    void SetJumpIcon()
    {
        int ID = NetObjectManager.Scene.ConfigID;
        var cfg = sceneLoader.GetConfig(ID);

        if (cfg == null)
        {
            SetActive(manifest.jumptra.gameObject, false);
            return;
        }

        if (NetObjectManager.IsJumpScene(cfg.SceneType) || NetObjectManager.IsSawScene(cfg.SceneType) || NetObjectManager.IsBridgeScene(cfg.SceneType))
            SetActive(manifest.jumptra.gameObject, true);
        else
            SetActive(manifest.jumptra.gameObject, false);
    }
    protected override void UnRegister()
    {
        // Removes exactly the handlers Register added, using the m_scene captured in OnStart.
        m_player.UnregisterPropertyChange(PropChange);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_TIPS, CloneSceneTipsCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_CLONE_SCENE_RESULT, CloneSceneResultCallback);
        NetworkManager.UnregisterServerCustom(SERVER_CUSTOM_MESSAGE_ENUM.SERVER_CUSTOMMSG_GET_ITEM, GetItemCallBack);
        m_scene.UnregisterRecordChange(roleStateRec, RecoreChangeCallBack);
    }

    //监听钻石和死亡属性变化
    private void PropChange(NetObject netObj, string propName, Variant oldVal, Variant newVal)
    {
        switch (propName)
        {
            case "Diamonds":
                // A diamond change redraws the whole info block, including the time and title.
                InitGameInfo();
                break;
            case "Dead":
                {
                    // Any nonzero Dead byte means dead: the resurgence countdown starts, and both
                    // input axes are zeroed so the character stops on the last stick input. A
                    // return to zero means revived: the resurgence panel closes, the camera is
                    // released, spectating ends and the camera follows the player again.
                    if (newVal.GetByte() > 0)
                    {
                        StartCoroutine(CountDown());
                        InputManager.UpdateAxis(InputManager.horizontalAxisName, 0);
                        InputManager.UpdateAxis(InputManager.verticalAxisName, 0);
                    }
                    else
                    {
                        PanelManager.ClosePanel("ResurgencePanel", true);
                        SetNotStopCamera();
                        SetActive(manifest.witness.gameObject, false);
                        if(controller!=null)
                        {
                            controller.SetControlTarget(m_playerEntity, SceneManager.mainCamera);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits two seconds after death, may show an ad, then opens ResurgencePanel.
    /// </summary>
    IEnumerator CountDown()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(manifest.traget.position);
        yield return new WaitForSeconds(2);
        ShowInterstitialAD();
        PanelManager.OpenPanel("ResurgencePanel");

        yield break;
    }

    /// <summary>
    /// Maps the role key to its sex and plays that sex's death clip, or its jump clip when isjump
    /// is true. A missing role or audio config plays nothing.
    /// </summary>
    private void PlayDeadAudioOrJump(int rolekey, bool isjump = false)
    {
        var cfg = roleLoader.GetConfig(rolekey);
        if (cfg == null)
            return;
        RoleAudioCfg audio = audioLoader.GetCfg(cfg.Sex);
        if (audio == null)
            return;
        if (!isjump)
            AudioManager.PlayAudio(audio.Dead, PanelManager.cachePanelMgrTransform);
        else
            AudioManager.PlayAudio(audio.Jump, PanelManager.cachePanelMgrTransform);
    }
    /// <summary>
    /// Passing true on death hides the touch controls and starts the death camera move; passing
    /// false reopens the controls and cancels the move.
    /// </summary>
    private void SetDieCamera(bool isshow)
    {
        FixedCamThirdPersonController fixedCamController = EntityManager.MainPlayer.GetComponent<FixedCamThirdPersonController>();

        if (isshow) //死亡设置
        {
            PanelManager.ClosePanel("DualTouchPanel", true);
            if (fixedCamController != null)
            {
                fixedCamController.SetDieCameraMove();
            }
        }
        else
        {
            PanelManager.OpenPanel("DualTouchPanel");
            //恢复
            if (fixedCamController != null)
            {
                fixedCamController.CancelDieCameraMove();
            }
        }
    }
    private void SetNotStopCamera()
    {
        var controller = EntityManager.MainPlayer.GetComponent<FixedCamThirdPersonController>();
        controller.SetCameraStop(false);
    }
    private void InitGameInfo()
    {
        int diamonds = m_player.GetPropInt("Diamonds", 0); //钻石

        SetText(manifest.goldcoin, diamonds);

        m_endtime = NetObjectManager.Scene.GetPropLong("EndCloneTime", 0);
        // The cast applies to the difference before the integer division by 1000, so a difference
        // of 90500 gives 90.
        m_time = (int)(m_endtime - ServerTimeManager.GetServerTime()) / 1000;

        SetText(manifest.time, m_time);

        var configId = NetObjectManager.Scene.ConfigID;
        
          var fuben = sceneLoader.GetConfig(configId);
        if (fuben != null)
        {
            // The scene config's name doubles as the language key for the title.
            SetLangUageText(manifest.fubenname, fuben.Name);
        }
    }

    //设置多语言描述
    private void SetDesc(Text desc,string msg)
    {
        UITextParse parse = desc.GetComponent<UITextParse>();
        if (parse == null)
            return;
        parse.SetLangText(msg);
    }

    protected override void OnUpdate()
    {
        // m_timer hides the background after TotalTime seconds, then restarts, so the background
        // is hidden again every two seconds.
        m_timer += Time.deltaTime;
        if (m_timer >= TotalTime)
        {
            SetActive(manifest.bg.gameObject, false);
            m_timer = 0;
        }
        if (!isstart)
            return;
        // Server time is read each frame. Integer division truncates toward zero, so a difference
        // of -500 still gives 0. At -1000 or below the result is -1, which hides the warning and
        // sets isstart false for the rest of the showing.
        float delta = (int)(m_endtime - ServerTimeManager.GetServerTime()) / 1000;
        if (delta>=0&&(int)delta >= 0)
        {
            SetText(manifest.time, (int)delta);
            // Within the last HintTime (10) seconds, and only while IsShowHint holds, the warning
            // shows the seconds left. A beep plays each time timer has grown a full second past
            // the last beep, except at 0.
            if (delta <= HintTime && IsShowHint)
            {
                timer += Time.deltaTime;
                if(timer-lasttime>=1&&delta!=0)
                {
                    AudioManager.PlayAudio(28,PanelManager.cachePanelMgrTransform);
                    lasttime = timer;
                }

                SetActive(manifest.hinttext.gameObject, true);
                SetText(manifest.hinttext,string.Format(GetLanguageText("fuben_timehint"), (int)delta));
            }
        }
        else
        {
            isstart = false;
            SetActive(manifest.hinttext.gameObject, false);
        }
    }

    private void InitSkillInfo()
    {
        // Fills slots skill1 to skill3 from the first three entries of fightlist, in order. A
        // missing child is skipped, and its entry is not given to another slot.
        for (int i = 0; i < skillNum; i++)
        {
            var child = manifest.skill.Find("skill" + (i + 1));
            if (child != null)
            {
                SetSkilInfo(child, fightlist[i]);
            }
        }
    }

    private void SetSkilInfo(Transform t, FightSkillCfg cfg)
    {
        var bg = t.Find("bg").GetComponent<SImage>();
        bg.SetSpriteName(cfg.Photo);
        var desc = t.Find("des").GetComponent<Text>();

        SetText(desc, GetLanguageText(cfg.Desc));

        var captal = t.Find("Image").GetComponent<SImage>();
        var captalcfg = capitalLoader.GetValue(cfg.CostType);
        if (captalcfg != null)
        {
            captal.SetSpriteName(captalcfg.Photo);
        }
        var count = t.Find("Image/Text").GetComponent<Text>();
        SetText(count, cfg.CostValue.ToString());
        // The cost turns red when the player's property named by the currency config's CaptialType
        // is below CostValue, for example 30 held against a cost of 50.
        if (m_player.GetPropInt(captalcfg.CaptialType, 0) < cfg.CostValue)
        {
            count.color = Color.red;
        }
        else
        {
            count.color = Color.white;
        }
    }
    #endregion Protected Methods


    #region Public Methods

    public void OpenSettingClick(EventTriggerType type, GameObject go)
    {
        using (QuickVarList paramlist = QuickVarList.Get())
        {
            paramlist.AddBool(true);
            PanelManager.OpenPanel("SettingPanel", UILAYER.NORMAL, paramlist);
        }
    }

    public void OpenBuyDiamondPanel(EventTriggerType type, GameObject go)
    {
        PanelManager.OpenPanel("BuyDiamondPanel", UILAYER.NORMAL, 1);
    }
    public void AddPower(EventTriggerType type, GameObject go)
    {
     }
    public void StartJump(EventTriggerType type, GameObject go)
    {
        // Ignored while already jumping or dropping, or while dead.
        if (m_playerEntity.CurMovementMode == MovementMode.Jump || m_playerEntity.CurMovementMode == MovementMode.Drop || m_playerEntity.NetObject.GetPropInt("Dead", 0) > 0)
            return;
        m_playerEntity.ChangeJumpMoveMode();
        m_playerEntity.PlayJumpAnim();
    }

    public void Skill1Click(EventTriggerType type, GameObject go)
    {

    }
    public void Skill2Click(EventTriggerType type, GameObject go)
    {

    }
    public void Skill3Click(EventTriggerType type, GameObject go)
    {

    }

    public void ChangeCameraController()
    {
        // A static flag, shared by every FixedCamThirdPersonController.
        FixedCamThirdPersonController.IsChangeController = true;
    }

    public void ShowInterstitialAD()
    {
        int state = NetObjectManager.MainPlayer.GetPropInt("HasBuyIAD", 0);
        Debug.Log("广告权限状态" + state);
        if (state == 1)//会员
            return;
        // Skipped for HasBuyIAD 1. Random.Range with int bounds excludes the upper one, so a Prop
        // of 5 in ad config 2 draws 1 to 4 and loads the ad one time in four.
        var cfg = AdPorpCfgLoader.GetCfg(2);

        int seed = Random.Range(1,int.Parse(cfg.Prop));
        Debug.Log("概率为" + seed);
        if (seed == 1)
        {
            Debug.Log("加载插屏广告");
            ADManager.LoadInterstitialAD();
        }
    }
    #endregion Public Methods


    #region Private Fields

    private FightGameManifest manifest;
    private NetObject m_player;
    private NetObject m_scene;
    const int skillNum = 3;
    FightSkillCfgLoader fightLoader;
    List<FightSkillCfg> fightlist;
    CapitalCfgLoader capitalLoader;
    int m_time;
    /// <summary>
    /// One entry per RoleStateRec row, each holding the latest state and hp that ItemShow draws.
    /// </summary>
    List<FightRoleInfo> roleList = new List<FightRoleInfo>();
    /// <summary>
    /// timer advances only inside the warning window, and lasttime is its value at the last beep.
    /// </summary>
    float timer;
    float p_timer;
    bool isstart;
    SceneListCfgLoader sceneLoader;
    RoleKeyCfgLoader roleLoader;
    const int HintTime = 10;
    float lasttime;
    PlayerEntity m_playerEntity;
    RoleAudioCfgLoader audioLoader;
    Text time;
    //时长
    const int TotalTime = 2;
    /// <summary>
    /// Seconds elapsed toward TotalTime before the background is hidden.
    /// </summary>
    float m_timer;
    const string roleStateRec = "RoleStateRec";
    LanguageChangeCfgLoader languageLoader;
    long m_endtime;
    int m_index;
    /// <summary>
    /// The spectate ring from GetOtherRole, with the main player last. m_index is the position
    /// WitnessBattleClick shows next.
    /// </summary>
    List<long> TeamRGuidList = new List<long>();
    /// <summary>
    /// Cleared by the enter tip; OnUpdate shows the warning only while this is true.
    /// </summary>
    bool IsShowHint = true;
    FixedCamThirdPersonController controller;
    AdPorpCfgLoader AdPorpCfgLoader;
    #endregion Private Fields
}

/// <summary>
/// One RoleStateRec row. state and hp are changed in place by RecoreChangeCallBack, so a refreshed
/// cell shows the latest values.
/// </summary>
public class FightRoleInfo
{
    public string name;
    public int state;
    public int hp;
    public long rguid;

    public FightRoleInfo(string _name, int _state, int _hp, long _rguid)
    {
        name = _name;
        state = _state;
        hp = _hp;
        rguid = _rguid;
    }
}
