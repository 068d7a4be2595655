/// <summary>
/// Type codes of the values in server messages (property and record table declarations, custom
/// message arguments); LSNetDefine.ReadData reads one value of each.
/// </summary>
public enum SC_DATA_TYPE_ENUM
{
    SC_TYPE_BYTE = 1,
    SC_TYPE_WORD = 2,
    SC_TYPE_DWORD = 3,
    SC_TYPE_QWORD = 4,
    SC_TYPE_FLOAT = 5,
    SC_TYPE_DOUBLE = 6,
    SC_TYPE_STRING = 7,
    SC_TYPE_OBJECT = 8,
}
