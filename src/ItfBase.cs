/*
 * The contract every UI window implements: the state BaseUIDepth reads and writes (ismaxDepth,
 * uiName, uiPrefab), the cached parts, and the lifecycle hooks.
 */
using UnityEngine;

/// <summary>
/// 界面基础接口
/// </summary>
public interface ItfBase
{
    bool ismaxDepth { get; set; }
    string uiName { get; set; }
    int sortingOrder { get; set; }
    UILAYER uiLayer { get; set; }
    Transform cacheTransform { get; set; }
    Canvas cacheCanvas { get; set; }
    QuickVarList uiData { get; set; }
    GameObject uiPrefab { get; set; }

    void Init();
    void OnStart();
    void OnUpdate();
    void OnLateUpdate();
    void Register();
    void UnRegister();
    void Destroy();
    void OnClose();
}
