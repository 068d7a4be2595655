using UnityEngine;

/// <summary>
/// 链接等待
/// </summary>
public class ConnectionwWaitPanel : UIBase
{
    /// <summary>
    /// PrefabFileManifest
    /// 通过这个可以在编辑器中查看关联资源的预制资源
    /// UIComponentManifest来表示预制信息
    /// typeof()用来表示预制信息类型为ConnectionwWaitPanelManifest
    /// </summary>
    [UIComponentManifest(typeof(ConnectionwWaitPanelManifest))]
    public string panelData; 

    /// <summary>
    /// Set only in Init, from panelData read as ConnectionwWaitPanelManifest. It is null until Init
    /// has run. No other member reads it yet, so any lifecycle hook that uses it later must run
    /// after Init.
    /// </summary>
    private ConnectionwWaitPanelManifest manifest;
    /// <summary>
    /// panel总类的初始化函数
    /// 在PanelBase框架启动时会被首先调用
    /// </summary>
    protected override void Init()
    {
        // 通过泛型，读取预制中的信息，信息存储在Manifest类中
        manifest = this.ReadManifest<ConnectionwWaitPanelManifest>(panelData);
    }

    /// <summary>
    /// PanelBase框架中不会被首先调用的函数，时刻等待渲染，渲染完成后调用
    /// </summary>
    protected override void OnStart()
    {

    }

    /// <summary>
    /// 在页面没有被Hide()和Destroy()之前每一帧都会被调用
    ///</summary>
    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// 添加对按钮的注册事件
    /// </summary>
    protected override void Register()
    {
 
    }

    /// <summary>
    /// 添加对按钮的取消注册事件
    /// </summary>
    protected override void UnRegister()
    {

    }

    /// <summary>
    /// 销毁页面时调用
    /// </summary>
    protected override void Destroy()
    {

    }
}
