/// <summary>
/// Holds a record name, a column count and a public array of column type bytes. Clone uses the copy
/// constructor, which gives the new entry its own array.
/// </summary>
public sealed class LSRecordTableEntry
{
    string m_recordName;

    ushort m_columnCount;
    public byte[] ColumnTypes;

    public LSRecordTableEntry(LSRecordTableEntry other)
        :
        base()
    {
        RecordName = other.RecordName;
        ColumnCount = other.ColumnCount;
        // If the source array is null, the clone's ColumnTypes also stays null, not an empty
        // array.
        if (other.ColumnTypes != null)
        {
            int length = other.ColumnTypes.Length;
            ColumnTypes = new byte[length];
            // The bytes are copied one by one into the new array, so a source of {1, 2, 3} gives a
            // separate three-element array.
            for (int i = 0; i < length; i++)
            {
                ColumnTypes[i] = other.ColumnTypes[i];
            }
        }
    }
    public LSRecordTableEntry()
        :
        base()
    {
    }

    public LSRecordTableEntry Clone()
    {
        return new LSRecordTableEntry(this);
    }

    public string RecordName
    {
        get
        {
            return m_recordName;
        }
        set
        {
            m_recordName = value;
        }
    }

    public ushort ColumnCount
    {
        get
        {
            return m_columnCount;
        }
        set
        {
            m_columnCount = value;
        }
    }
}
