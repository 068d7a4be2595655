/// <summary>
/// A container the server shows the client (bag, equipment, ...): slots 0 to Capacity-1 holding
/// item objects, plus the view's own properties.
/// </summary>
public class NetView : NetObject
{
    NetObject[] m_slots;
    NetViewChange m_viewChange;

    public NetView(int id, int capacity) : base(id, 0)
    {
        m_slots = new NetObject[capacity];
    }

    public int Capacity { get { return m_slots.Length; } }

    /// <summary>
    /// The number of filled slots.
    /// </summary>
    public int ChildCount
    {
        get
        {
            int count = 0;
            foreach (NetObject obj in m_slots)
            {
                if (obj != null)
                    count++;
            }
            return count;
        }
    }

    public NetObject GetViewObject(int index)
    {
        return index >= 0 && index < m_slots.Length ? m_slots[index] : null;
    }

    public int CountViewObjectConfigID(int configID)
    {
        int count = 0;
        foreach (NetObject obj in m_slots)
        {
            if (obj != null && obj.ConfigID == configID)
                count++;
        }
        return count;
    }

    /// <summary>
    /// The object in the view with this id, or null.
    /// </summary>
    public NetObject FindObject(long id)
    {
        foreach (NetObject obj in m_slots)
        {
            if (obj != null && obj.ID == id)
                return obj;
        }
        return null;
    }

    public void RegisterViewChange(NetViewChange callback) { m_viewChange += callback; }
    public void UnregisterViewChange(NetViewChange callback) { m_viewChange -= callback; }

    public void AddObject(int index, NetObject obj)
    {
        if (index < 0 || index >= m_slots.Length)
            return;
        m_slots[index] = obj;
        Raise(NetViewChangeTypes.Add, index, index, obj);
    }

    public void RemoveObject(int index)
    {
        NetObject obj = GetViewObject(index);
        if (obj == null)
            return;
        m_slots[index] = null;
        Raise(NetViewChangeTypes.Remove, index, index, obj);
    }

    /// <summary>
    /// Moves the object in slot from to slot to, swapping with what is there.
    /// </summary>
    public void MoveObject(int from, int to)
    {
        NetObject obj = GetViewObject(from);
        if (obj == null || to < 0 || to >= m_slots.Length)
            return;
        m_slots[from] = m_slots[to];
        m_slots[to] = obj;
        Raise(NetViewChangeTypes.Change, from, to, obj);
    }

    void Raise(NetViewChangeTypes type, int index0, int index1, NetObject obj)
    {
        if (m_viewChange != null)
        {
            m_viewChange(this, type, index0, index1, obj);
        }
    }
}
