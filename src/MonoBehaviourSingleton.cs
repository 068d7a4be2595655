using UnityEngine;

/// <summary>
/// A manager that lives on its own GameObject for the whole run. CreateInstance makes the object
/// once and calls OnCreateInstance; Instance is null until then.
/// </summary>
public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
    private static T m_instance;

    public static T Instance
    {
        get { return m_instance; }
    }

    public static T CreateInstance()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            m_instance = go.AddComponent<T>();
            m_instance.OnCreateInstance();
        }
        return m_instance;
    }

    protected virtual void OnCreateInstance()
    {
    }

    protected virtual void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
}
