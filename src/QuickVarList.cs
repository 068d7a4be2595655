using System;
using System.Collections.Generic;

/// <summary>
/// A pooled list of typed values: event arguments, panel data and server custom messages. Values
/// are read by index (Get*/Read*) or in order from a cursor (ReadNext*); an index past the end
/// reads as 0, false or "". Get takes a list from the pool and Dispose gives it back.
/// </summary>
public class QuickVarList : IDisposable
{
    static Stack<QuickVarList> s_pool = new Stack<QuickVarList>();

    List<object> m_values = new List<object>();
    int m_cursor;
    bool m_pooled;

    public static QuickVarList Get()
    {
        lock (s_pool)
        {
            if (s_pool.Count > 0)
            {
                QuickVarList list = s_pool.Pop();
                list.m_pooled = false;
                return list;
            }
        }
        return new QuickVarList();
    }

    /// <summary>
    /// Clears the list and returns it to the pool; a second Dispose does nothing.
    /// </summary>
    public void Dispose()
    {
        if (m_pooled)
            return;
        m_values.Clear();
        m_cursor = 0;
        m_pooled = true;
        lock (s_pool)
        {
            s_pool.Push(this);
        }
    }

    public int Length { get { return m_values.Count; } }

    public void Add(object value) { m_values.Add(value); }
    public void AddObject(object value) { m_values.Add(value); }
    public void AddNull() { m_values.Add(null); }
    public void AddBool(bool value) { m_values.Add(value); }
    public void AddInt(int value) { m_values.Add(value); }
    public void AddInt32(int value) { m_values.Add(value); }
    public void AddInt64(long value) { m_values.Add(value); }
    public void AddLong(long value) { m_values.Add(value); }
    public void AddFloat(float value) { m_values.Add(value); }
    public void AddDouble(double value) { m_values.Add(value); }
    public void AddString(string value) { m_values.Add(value); }
    public void AddPoint(DranenorPoint value) { m_values.Add(value); }

    public object GetObject(int index)
    {
        return index >= 0 && index < m_values.Count ? m_values[index] : null;
    }

    public bool GetBool(int index) { return GameConvert.BoolConvert(GetObject(index)); }
    public int GetInt(int index) { return GameConvert.IntConvert(GetObject(index)); }
    public long GetLong(int index) { return GameConvert.LongConvert(GetObject(index)); }
    public string GetString(int index) { return GameConvert.StringConvert(GetObject(index)); }
    public string GetValueToString(int index) { return GameConvert.StringConvert(GetObject(index)); }
    public int ReadInt32(int index) { return GameConvert.IntConvert(GetObject(index)); }
    public long ReadInt64(int index) { return GameConvert.LongConvert(GetObject(index)); }
    public double ReadDouble(int index) { return GameConvert.DoubleConvert(GetObject(index)); }
    public string ReadString(int index) { return GameConvert.StringConvert(GetObject(index)); }

    /// <summary>
    /// Moves the ReadNext* cursor back to the first value.
    /// </summary>
    public void ResetRead() { m_cursor = 0; }

    public bool ReadNextBool() { return GameConvert.BoolConvert(GetObject(m_cursor++)); }
    public byte ReadNextUInt8() { return (byte)GameConvert.IntConvert(GetObject(m_cursor++)); }
    public int ReadNextInt32() { return GameConvert.IntConvert(GetObject(m_cursor++)); }
    public long ReadNextInt64() { return GameConvert.LongConvert(GetObject(m_cursor++)); }
    public float ReadNextFloat() { return GameConvert.FloatConvert(GetObject(m_cursor++)); }
}
