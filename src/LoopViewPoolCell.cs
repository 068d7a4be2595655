using UnityEngine;

/// <summary>
/// A list cell kept by a LoopViewPool: Init runs once when the pool creates it, Reset when it goes
/// back. childTemplates are inactive layouts inside the cell; GetChild shows one of them at a time.
/// </summary>
public class LoopViewPoolCell : MonoBehaviour
{
    public GameObject[] childTemplates;
    LoopViewPoolCell[] m_children;
    LoopViewPoolCell m_child;

    public Transform cacheTransform { get { return transform; } }
    public RectTransform cacheRectTransform { get { return transform as RectTransform; } }
    public GameObject cacheObejct { get { return gameObject; } }

    public virtual void Init()
    {
    }

    /// <summary>
    /// Hides the child shown by GetChild.
    /// </summary>
    public virtual void Reset()
    {
        if (m_child == null)
            return;
        m_child.Reset();
        m_child.cacheObejct.SetActive(false);
        m_child = null;
    }

    /// <summary>
    /// Shows the child made from childTemplates[index] (made and Init once), hiding another one.
    /// </summary>
    public T GetChild<T>(int index) where T : LoopViewPoolCell
    {
        if (m_children == null)
            m_children = new LoopViewPoolCell[childTemplates.Length];
        LoopViewPoolCell child = m_children[index];
        if (child == null)
        {
            child = m_children[index] = Instantiate(childTemplates[index], cacheTransform, false).GetComponent<LoopViewPoolCell>();
            child.Init();
        }
        if (m_child != child)
        {
            if (m_child != null)
                m_child.cacheObejct.SetActive(false);
            m_child = child;
            child.cacheObejct.SetActive(true);
        }
        return (T)child;
    }

    protected T ReadManifest<T>(string data) where T : new()
    {
        return UIBase.ReadManifest<T>(cacheTransform, data);
    }
}
