/*
 * Latches true when the current scene's config id is in the listed scene ids, either on entry or
 * after a later EnterScene event. OnEntry subscribes and may check the current scene, and the
 * handler rechecks the scene instead of reading event data. OnExecute returns the latch, and
 * OnLevel resets it and unsubscribes.
 */
using System;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 进入某个场景，如果在当前场景则直接跳过
/// </summary>
public class SmartConditionEnterScene : SmartConditionBase
{
    #region 成员变量
    List<int> sceneIdList = new List<int>();

    /// <summary>
    /// 标记是否需要判断当前场景，若进入的id列表中有当前场景，则直接跳转
    /// </summary>
    bool isCheckCurrent = true;

    /// <summary>
    /// 标志
    /// </summary>
    bool isMet;
    #endregion

    #region 成员函数
    /// <summary>
    /// 读取xml文件的数据，来初始化变量
    /// </summary>
    public override bool OnLoad(SmartBase parent, XmlElement element)
    {
        if (!base.OnLoad(parent, element))
        {
            return false;
        }

        // This always replaces the initial true, so the current-scene check is on only when
        // is_check_current converts to a value above 0.
        isCheckCurrent = GameConvert.IntConvert(element.GetAttribute("is_check_current")) > 0;
        string[] array = element.GetAttribute("scene_id").Split(',');

        for (int i = 0; i < array.Length; ++i)
        {
            sceneIdList.Add(GameConvert.IntConvert(array[i]));
        }

        return true;
    }

    /// <summary>
    /// 进入
    /// </summary>
    public override void OnEntry(SmartArgs args)
    {
        base.OnEntry(args);
        GameEventManager.RegisterEvent(GameEventTypes.EnterScene, OnEnterScene);

        // Example: scene_id "101,102" with is_check_current 1 and current scene 102 meets the
        // condition at once.
        if (isCheckCurrent && sceneIdList.Contains(NetObjectManager.Scene.ConfigID))
        {
            isMet = true;
        }
    }

    /// <summary>
    /// 进入场景事件通知
    /// </summary>
    void OnEnterScene(GameEventTypes eventType, QuickVarList args)
    {
        if (sceneIdList.Contains(NetObjectManager.Scene.ConfigID))
        {
            isMet = true;
        }
    }

    /// <summary>
    /// 执行
    /// </summary>
    public override bool OnExecute(SmartArgs args)
    {
        if (!base.OnExecute(args))
        {
            return false;
        }

        return isMet;
    }

    /// <summary>
    /// 从条件中退出
    /// </summary>
    public override void OnLevel(SmartArgs args)
    {
        base.OnLevel(args);

        isMet = false;

        GameEventManager.UnregisterEvent(GameEventTypes.EnterScene, OnEnterScene);
    }
    #endregion
}
