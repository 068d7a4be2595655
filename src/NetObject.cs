/*
 * Stores properties in a name-to-Variant map and records as lists of Variant rows. Every change
 * goes through SetProperty or the record methods, which make the change first and then raise the
 * property delegate or that record's delegate, passing the old value. Reads never create a record,
 * and they fall back to a default or Variant.None for a missing name, row or column.
 * CopyProperties and CopyRecords bring another object's state in through these same setters, so
 * dst's listeners see each step.
 */
using System.Collections.Generic;

/// <summary>
/// An object the server shows the client (the scene, a player, an item in a view), or a client
/// copy of one: named properties and named records (tables of rows), with change callbacks.
/// </summary>
public class NetObject
{
    Dictionary<string, Variant> m_props = new Dictionary<string, Variant>();
    Dictionary<string, List<List<Variant>>> m_records = new Dictionary<string, List<List<Variant>>>();
    /// <summary>
    /// One multicast delegate shared by every property name; each listener is called on every
    /// property change.
    /// </summary>
    NetObjectPropertyChange m_propChange;
    /// <summary>
    /// Per-record delegates; an entry may hold null once its last listener is removed.
    /// </summary>
    Dictionary<string, NetObjectRecordChange> m_recordChange = new Dictionary<string, NetObjectRecordChange>();

    public NetObject(long id, int configID)
    {
        ID = id;
        ConfigID = configID;
    }

    public long ID { get; private set; }
    public int ConfigID { get; private set; }

    public bool HasProperty(string name)
    {
        return m_props.ContainsKey(name);
    }

    /// <summary>
    /// The property's value, Variant.None when it is absent.
    /// </summary>
    public Variant GetPropertyUnsafe(string name)
    {
        Variant value;
        return m_props.TryGetValue(name, out value) ? value : Variant.None;
    }

    /// <summary>
    /// Each typed getter returns def when the name is absent and otherwise converts through the
    /// Variant's own getter.
    /// </summary>
    public int GetPropInt(string name, int def = 0) { return HasProperty(name) ? m_props[name].GetInt() : def; }
    public long GetPropLong(string name, long def = 0) { return HasProperty(name) ? m_props[name].GetLong() : def; }
    public byte GetPropByte(string name, byte def = 0) { return HasProperty(name) ? m_props[name].GetByte() : def; }
    public float GetPropFloat(string name, float def = 0) { return HasProperty(name) ? m_props[name].GetFloat() : def; }
    public double GetPropDouble(string name, double def = 0) { return HasProperty(name) ? m_props[name].GetDouble() : def; }
    public string GetPropString(string name, string def = "") { return HasProperty(name) ? m_props[name].GetString() : def; }
    public bool GetPropBool(string name, bool def = false) { return HasProperty(name) ? GameConvert.BoolConvert(m_props[name].Value) : def; }

    /// <summary>
    /// Sets a property and tells the property listeners.
    /// </summary>
    public void SetProperty(string name, Variant value)
    {
        // For a new property old is Variant.None, so listeners see None as the previous value.
        Variant old = GetPropertyUnsafe(name);
        m_props[name] = value;
        if (m_propChange != null)
        {
            // Listeners run after the store, so reading the property inside a callback gives the
            // new value.
            m_propChange(this, name, old, value);
        }
    }

    public void SetPropInt(string name, int value) { SetProperty(name, Variant.MakeForInt(value)); }
    /// <summary>
    /// The cast truncates the int to a byte, e.g. 300 becomes 44.
    /// </summary>
    public void SetPropByte(string name, int value) { SetProperty(name, Variant.MakeForByte((byte)value)); }
    public void SetPropBool(string name, bool value) { SetProperty(name, Variant.MakeForBool(value)); }

    public void RegisterPropertyChange(NetObjectPropertyChange callback) { m_propChange += callback; }
    public void UnregisterPropertyChange(NetObjectPropertyChange callback) { m_propChange -= callback; }

    public void RegisterRecordChange(string recordName, NetObjectRecordChange callback)
    {
        NetObjectRecordChange current;
        m_recordChange.TryGetValue(recordName, out current);
        // With no entry current is null, and null + callback yields the callback alone.
        m_recordChange[recordName] = current + callback;
    }

    public void UnregisterRecordChange(string recordName, NetObjectRecordChange callback)
    {
        NetObjectRecordChange current;
        if (m_recordChange.TryGetValue(recordName, out current))
        {
            // Removing the last callback leaves null here, which RaiseRecordChange skips.
            m_recordChange[recordName] = current - callback;
        }
    }

    List<List<Variant>> Record(string recordName)
    {
        List<List<Variant>> rows;
        // The first use of a name creates an empty record; only AddRecordRow and ClearRecord reach
        // this.
        if (!m_records.TryGetValue(recordName, out rows))
        {
            rows = new List<List<Variant>>();
            m_records.Add(recordName, rows);
        }
        return rows;
    }

    void RaiseRecordChange(string recordName, NetObjectRecordChangeTypes type, int row, int column, object oldValue)
    {
        NetObjectRecordChange callback;
        if (m_recordChange.TryGetValue(recordName, out callback) && callback != null)
        {
            callback(this, recordName, type, row, column, oldValue);
        }
    }

    public int GetRecordRowNum(string recordName)
    {
        List<List<Variant>> rows;
        return m_records.TryGetValue(recordName, out rows) ? rows.Count : 0;
    }

    /// <summary>
    /// Fills values with a copy of the row; false when there is no such row.
    /// </summary>
    public bool GetRecordRow(string recordName, int row, ref List<Variant> values)
    {
        // GetRecordRowNum gives 0 for an unknown record, so a missing record fails this check like
        // an empty one.
        if (row < 0 || row >= GetRecordRowNum(recordName))
        {
            return false;
        }
        if (values == null)
        {
            values = new List<Variant>();
        }
        values.Clear();
        // values gets a new set of the stored cells, so adding to or removing from it leaves the
        // stored row alone.
        values.AddRange(m_records[recordName][row]);
        return true;
    }

    /// <summary>
    /// The cell's value, Variant.None outside the record.
    /// </summary>
    public Variant GetRecordValue(string recordName, int row, int column)
    {
        // The row is checked before the column, so the record is indexed only for an existing row.
        if (row < 0 || row >= GetRecordRowNum(recordName) || column < 0 || column >= m_records[recordName][row].Count)
        {
            return Variant.None;
        }
        return m_records[recordName][row][column];
    }

    /// <summary>
    /// Inserts a copy of values at row (appended when row is negative or past the end).
    /// </summary>
    public void AddRecordRow(string recordName, int row, List<Variant> values)
    {
        List<List<Variant>> rows = Record(recordName);
        // E.g. with 3 rows, row -1 or 7 becomes 3, an append; row 3 itself is already a valid
        // append position.
        if (row < 0 || row > rows.Count)
        {
            row = rows.Count;
        }
        // The list is copied so the stored row never shares a list with the caller, which keeps
        // dst and src apart in CopyRecords.
        rows.Insert(row, new List<Variant>(values));
        // Column -1 marks a change to a whole row.
        RaiseRecordChange(recordName, NetObjectRecordChangeTypes.AddRow, row, -1, null);
    }

    public void RemoveRecordRow(string recordName, int row)
    {
        if (row < 0 || row >= GetRecordRowNum(recordName))
        {
            return;
        }
        // The removed row is handed to listeners as oldValue.
        List<Variant> old = m_records[recordName][row];
        m_records[recordName].RemoveAt(row);
        RaiseRecordChange(recordName, NetObjectRecordChangeTypes.RemoveRow, row, -1, old);
    }

    public void SetRecordValue(string recordName, int row, int column, Variant value)
    {
        if (row < 0 || row >= GetRecordRowNum(recordName))
        {
            return;
        }
        List<Variant> cells = m_records[recordName][row];
        // A short row grows with Variant.None up to column, e.g. a 2-cell row set at column 4
        // gains cells 2, 3 and 4.
        while (cells.Count <= column)
        {
            cells.Add(Variant.None);
        }
        Variant old = cells[column];
        cells[column] = value;
        RaiseRecordChange(recordName, NetObjectRecordChangeTypes.SetValue, row, column, old);
    }

    public void ClearRecord(string recordName)
    {
        // Clearing an unknown record creates it empty and still notifies its listeners.
        Record(recordName).Clear();
        RaiseRecordChange(recordName, NetObjectRecordChangeTypes.Clear, -1, -1, null);
    }

    /// <summary>
    /// Copies every property of src into dst, telling dst's listeners.
    /// </summary>
    public static void CopyProperties(NetObject dst, NetObject src)
    {
        // Properties that dst has and src lacks are kept.
        foreach (var prop in src.m_props)
        {
            dst.SetProperty(prop.Key, prop.Value);
        }
    }

    /// <summary>
    /// Replaces dst's records with copies of src's rows.
    /// </summary>
    public static void CopyRecords(NetObject dst, NetObject src)
    {
        foreach (var record in src.m_records)
        {
            // Only records that src has are replaced; dst's listeners see one Clear, then one
            // AddRow for each row.
            dst.ClearRecord(record.Key);
            foreach (var row in record.Value)
            {
                dst.AddRecordRow(record.Key, -1, row);
            }
        }
    }
}
