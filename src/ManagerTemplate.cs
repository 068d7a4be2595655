using UnityEngine;

//效果:将该类声明为模板类，和MonoBehaviourSingleton结合使用
//解决跨类互相引用的问题

/// <summary>
/// 和MonoBehaviourSingleton结合使用
/// 需要在OnCreateInstance方法中声明初始化
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class ManagerTemplate<T> : MonoBehaviourSingleton<T> where T : MonoBehaviourSingleton<T>
{
    /// <summary>
    /// 子类初始化
    /// </summary>
    protected abstract void InitManager();

    /// <summary>
    /// 父类初始化
    /// </summary>
    protected sealed override void OnCreateInstance()
    {
        // Sealed so every subclass initialises through InitManager exactly once when the singleton
        // instance is created.
        InitManager();
    }
}
