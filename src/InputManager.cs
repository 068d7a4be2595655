/*
 * Registers named virtual axes and buttons with the cross-platform input layer and offers static
 * helpers to read, set, press and release them by name. InitManager runs through ManagerTemplate's
 * OnCreateInstance, registering each name and subscribing OnExitScene, which zeroes all axes and
 * releases all buttons so held input does not carry into the next scene. Each helper looks the
 * name up on every call and logs an error, returning 0 or false, when it is not registered. Update
 * polls the keyboard each frame for chat keys and GM command keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


public class InputManager : ManagerTemplate<InputManager>
{


    /// <summary>
    /// Names shared by registration and lookup; helper calls must pass these exact strings, since
    /// an unknown name only logs an error.
    /// </summary>
    public static string touchXAxisName = "Touch X";
    public static string touchYAxisName = "Touch Y";
    public static string zoomAxisName = "Zoom";

    public static string horizontalAxisName = "Horizontal";
    public static string verticalAxisName = "Vertical";
    public static string jumpButtonName = "Jump";
    public static string clickButtonName = "click";
    public static string touchScreenName = "Touch Screen";
    public static string skillHorizontalAxisName = "Skill Horizontal";
    public static string skillVerticalAxisName = "Skill Vertical";

    internal enum TouchID
    {
        Tomb = 99
    };


    /// <summary>
    /// Screen position that MainPlayerMoveByRay casts its ray from.
    /// </summary>
    public static Vector3 lastScreenTouchPosition
    {
        get { return m_lastScreenTouchPosition; }
        set { m_lastScreenTouchPosition = value; }
    }
    private static Vector3 m_lastScreenTouchPosition = Vector3.zero;
    /// <summary>
    /// Set true once the main player starts an auto-move from a screen click.
    /// </summary>
    public static bool IsMoveByClickScreen = false;
    /// <summary>
    /// Grows by 0.1 per frame while isDone is set, so it counts frames rather than seconds.
    /// </summary>
    public float time;
    private bool isDone;
    /// <summary>
    /// Tracks whether Tab last opened or closed ChatUIPanel.
    /// </summary>
    private bool chatopen;


    /// <summary>
    /// 玩家存储的临时点击npc
    /// </summary>
    private BaseEntity m_clickNpcEntity;

    private TaskMainCfgLoader taskMainLoader;


    /// <summary>
    /// Maps a scene_distri_rec row index to the converted value of that row's column 0, filled by
    /// CustomTouchFuncNpc.
    /// </summary>
    private Dictionary<int, int> m_mapLineDic = new Dictionary<int, int>();//场景的所有场景线

    protected override void InitManager()
    {
        

        // Registration must happen before any GetAxis or GetButton call, otherwise lookups log not
        // found and return 0 or false.
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(touchXAxisName));
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(touchYAxisName));
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(horizontalAxisName));
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(verticalAxisName));
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(zoomAxisName));
        CrossPlatformInputManager.RegisterVirtualButton(new CrossPlatformInputManager.VirtualButton(jumpButtonName));
        CrossPlatformInputManager.RegisterVirtualButton(new CrossPlatformInputManager.VirtualButton(clickButtonName));
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(skillHorizontalAxisName));
        CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis(skillVerticalAxisName));
        CrossPlatformInputManager.RegisterVirtualButton(new CrossPlatformInputManager.VirtualButton(touchScreenName));

        GameEventManager.RegisterEvent(GameEventTypes.ExitScene, OnExitScene);
    }

    void OnExitScene(GameEventTypes eventType, QuickVarList args)
    {
        UpdateAxis(touchXAxisName, 0);
        UpdateAxis(touchYAxisName, 0);
        UpdateAxis(zoomAxisName, 0);
        UpdateAxis(horizontalAxisName, 0);
        UpdateAxis(verticalAxisName, 0);
        UpdateAxis(skillHorizontalAxisName, 0);
        UpdateAxis(skillVerticalAxisName, 0);

        Released(jumpButtonName);
        Released(clickButtonName);
        Released(touchScreenName);
    }

    public static CrossPlatformInputManager.VirtualAxis GetVirtualAxis(string axisName)
    {
        return CrossPlatformInputManager.VirtualAxisReference(axisName);
    }

    /// <summary>
    /// Returns 0 with an error log for an unregistered name, so a caller cannot tell a missing axis
    /// from a centred one.
    /// </summary>
    public static float GetAxis(string axisName)
    {
        var axis = GetVirtualAxis(axisName);
        if (axis != null)
        {
            return axis.GetValue;
        }
        Debug.LogError("not found" + axisName);
        return 0;
    }

    /// <summary>
    /// Sets the value that GetAxis reads back; OnExitScene passes 0 to centre every axis.
    /// </summary>
    public static void UpdateAxis(string axisName, float value)
    {
        CrossPlatformInputManager.VirtualAxis axis = GetVirtualAxis(axisName);
        if (axis != null)
        {
            axis.Update(value);
        }
        else
        {
            Debug.LogError("not found" + axisName);
        }
    }

    public static CrossPlatformInputManager.VirtualButton GetVirtualButton(string buttonName)
    {
        return CrossPlatformInputManager.VirtualButtonReference(buttonName);
    }

    /// <summary>
    /// Pressed and Released drive the button state that GetButton, GetButtonDown and GetButtonUp
    /// read.
    /// </summary>
    public static void Pressed(string buttonName)
    {
        var button = GetVirtualButton(buttonName);
        if (button != null)
        {
            button.Pressed();
        }
        else
        {
            Debug.LogError("not found" + buttonName);
        }
    }

    public static void Released(string buttonName)
    {
        CrossPlatformInputManager.VirtualButton button = GetVirtualButton(buttonName);
        if (button != null)
        {
            button.Released();
        }
        else
        {
            Debug.LogError("not found" + buttonName);
        }
    }

    public static bool GetButton(string buttonName)
    {
        var button = GetVirtualButton(buttonName);
        if (button != null)
        {
            return button.GetButton;
        }
        else
        {
            Debug.LogError("not found" + buttonName);
            return false;
        }
    }

    public static bool GetButtonDown(string buttonName)
    {
        var button = GetVirtualButton(buttonName);
        if (button != null)
        {
            return button.GetButtonDown;
        }
        else
        {
            Debug.LogError("not found" + buttonName);
            return false;
        }
    }

    public static bool GetButtonUp(string buttonName)
    {
        var button = GetVirtualButton(buttonName);
        if (button != null)
        {
            return button.GetButtonUp;
        }
        else
        {
            Debug.LogError("not found" + buttonName);
            return false;
        }

    }

    void HandlePCInput()
    {

    }

    /// <summary>
    /// Each Tab press flips chatopen and shows or hides ChatUIPanel to match the new value.
    /// </summary>
    void HandleChat()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            chatopen = !chatopen;
            PanelManager.TurnPanel("ChatUIPanel", chatopen);
        }
    }

    /// <summary>
    /// Keys 1 and 2 send GM commands to pause and resume all AI; key 3 does nothing.
    /// </summary>
    void HandleShortcutKey()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            NetworkManager.SendGMCommand("pause_all_ai");
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            NetworkManager.SendGMCommand("resume_all_ai");
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
        }
    }
    /// <summary>
    /// Return and Tab are checked independently each frame, so both panels can be acted on in the
    /// same frame.
    /// </summary>
    public void Update()
    {
        //开启聊天
        if (Input.GetKeyDown(KeyCode.Return))
        {
            PanelManager.OpenPanel<ChatPanel>("ChatPanel", UILAYER.HIGH);
        }
        HandleChat();
        HandleShortcutKey();
        // While isDone is set, PointDown adds 0.1 to time once per frame; PointUp clears it.
        if (isDone)
            PointDown();
    }

    private void ShowNpcTalkPanel()
    {
    }

    private void OnPathFindingCallBack(BaseEntity entity, bool isComplete)
    {

    }

    /*
   * 处理玩家点击npc
   */
    private void SendCustom()
    {
        // Sends the select message for the stored NPC once, then clears it so a repeat call sends
        // nothing.
        if (m_clickNpcEntity != null)
        {
            NetworkManager.SendCustom(CLIENT_CUSTOM_MESSAGE_ENUM.CLIENT_CUSTOMMSG_SELECT, m_clickNpcEntity.ID);
            m_clickNpcEntity = null;
        }

    }

    /// <summary>
    /// 根据屏幕射线移动玩家
    /// </summary>
    private void MainPlayerMoveByRay()
    {
        // Casts from the main camera through the last touch point; the player moves only when
        // SamplePositionByRay, given the player's position, finds a point, which becomes the
        // auto-move target.
        Ray ray = SceneManager.mainCamera.ScreenPointToRay(lastScreenTouchPosition);
        Vector3 movePos = Vector3.zero;


        if (SceneManager.SamplePositionByRay(EntityManager.MainPlayer.Position, ray, out movePos))
        {
            EntityManager.MainPlayer.StartAutoMove(movePos, null, false);
            IsMoveByClickScreen = true;
        }
    }

    /// <summary>
    /// 由点击引起的对npc操作--
    /// </summary>
    /// <param name="configID"></param>
    /// <returns></returns>
    private bool CustomTouchFuncNpc(int configID)
    {
        // Returns false when the scene has no scene_distri_rec rows; otherwise refreshes
        // m_mapLineDic and returns true.
        int recordCount = NetObjectManager.Scene.GetRecordRowNum("scene_distri_rec");
        if (recordCount <= 0)
        {
            return false;
        }

        for (int i = 0; i < recordCount; i++)
        {
            // Rows whose column 1 is zero or negative are skipped and keep any earlier entry; e.g.
            // rows (5,1) and (7,0) set entry 0 from 5 and leave entry 1 untouched.
            if (NetObjectManager.Scene.GetRecordValue("scene_distri_rec", i, 1).GetInt32() > 0)
            {
                int value = NetObjectManager.Scene.GetRecordValue("scene_distri_rec", i, 0).GetInt32();
                // Update or add keeps one entry per row index across repeated calls.
                if (m_mapLineDic.ContainsKey(i))
                {
                    m_mapLineDic[i] = GameConvert.IntConvert(value);
                }
                else
                {
                    m_mapLineDic.Add(i, GameConvert.IntConvert(value));
                }
            }
        }

       
        return true;
    }

    void PointDown()
    {
        time += 0.1f;
    }

    /// <summary>
    /// 一次点击动作处理逻辑
    /// 重置点击状态
    /// </summary>
    void PointUp()
    {
        // Ends the hold so Update stops calling PointDown.
        isDone = false;
    }
}
