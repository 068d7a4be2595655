using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps cells made from prefab: FetchItem hands out an inactive cell under the pool (a new one gets
/// Init once), PutItem resets and parks it again.
/// </summary>
public class LoopViewPool : MonoBehaviour
{
    public GameObject prefab;
    readonly Stack<GameObject> m_free = new Stack<GameObject>();

    public T FetchItem<T>() where T : LoopViewPoolCell
    {
        if (m_free.Count > 0)
            return m_free.Pop().GetComponent<T>();
        GameObject go = Instantiate(prefab, transform, false);
        go.SetActive(false);
        T cell = go.GetComponent<T>();
        cell.Init();
        return cell;
    }

    public void PutItem<T>(GameObject go) where T : LoopViewPoolCell
    {
        if (m_free.Contains(go))
            return;
        go.GetComponent<T>().Reset();
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        m_free.Push(go);
    }
}
