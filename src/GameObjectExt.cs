using UnityEngine;

/// <summary>
/// GameObject的扩展类方法
/// </summary>
static public class GameObjectExt
{

    /// <summary>
    /// 子节点查找
    /// </summary>
    static public GameObject Find(this GameObject parent, string path)
    {
        // The path is relative to parent and may contain '/'. Returns null when nothing matches.
        var trans = parent.transform.Find(path);
        if (trans != null)
        {
            return trans.gameObject;
        }
        return null;
    }

   
    /// <summary>
    /// 获取或新建组件
    /// </summary>
    static public T GetOrAddComponent<T>(this GameObject go) where T : Behaviour
    {
        var t = go.GetComponent<T>();
        // Unity's null check, so a destroyed component or the editor's stand-in for a missing one
        // counts as none.
        if (t == null)
        {
            t = go.AddComponent<T>();
        }

        return t;
    }


    /// <summary>
    /// 获取子节点路径
    /// </summary>
    static public string ChildFullPath(this GameObject parent, GameObject child)
    {
        // The child must lie below parent; otherwise the walk reaches a root whose parent is null
        // and throws. For example, parent A and child A/B/C give "B/C".
        string pathName = child.name;
        while (parent != null)
        {
            child = child.transform.parent.gameObject;

            if (parent == child)
                break;
            pathName = child.name + "/" + pathName;
        }
        return pathName;
    }

    /// <summary>
    /// 显示
    /// </summary>
    static public void Show(this GameObject go)
    {
        UIUtil.SetActive(go, true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    static public void Hide(this GameObject go)
    {
        UIUtil.SetActive(go, false);
    }


   
}
