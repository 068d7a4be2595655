using System.Collections.Generic;

/// <summary>
/// Keeps up to capacity reset objects for reuse; Fetch makes a new one when the pool is empty.
/// Not thread-safe: callers lock it.
/// </summary>
public class ObjectPool<T> where T : IPoolableObject, new()
{
    Stack<T> m_items;
    int m_capacity;

    public ObjectPool(int capacity)
    {
        m_capacity = capacity;
        m_items = new Stack<T>(capacity);
    }

    public T Fetch()
    {
        return m_items.Count > 0 ? m_items.Pop() : new T();
    }

    public void Put(T item)
    {
        item.Reset();
        if (m_items.Count < m_capacity)
        {
            m_items.Push(item);
        }
    }
}
