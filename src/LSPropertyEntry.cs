/// <summary>
/// Holds a name string and a one-byte type code. The copy constructor, which Clone uses, gives a
/// new instance the same two values.
/// </summary>
public sealed class LSPropertyEntry
{
    string m_propName;

    byte m_propType;

    public LSPropertyEntry(LSPropertyEntry other)
        :
        base()
    {
        // The source is dereferenced without a null check, so passing null throws
        // NullReferenceException.
        PropName = other.PropName;

        PropType = other.PropType;
    }
    public LSPropertyEntry()
        :
        base()
    {
    }

    public LSPropertyEntry Clone()
    {
        return new LSPropertyEntry(this);
    }

    public string PropName
    {
        get
        {
            return m_propName;
        }
        set
        {
            m_propName = value;
        }
    }

    public byte PropType
    {
        get
        {
            return m_propType;
        }
        set
        {
            m_propType = value;
        }
    }
}
