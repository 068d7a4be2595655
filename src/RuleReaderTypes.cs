/// <summary>
/// Kinds of value RuleReader.GetNextType reports for the next tag.
/// </summary>
public enum VARIANT_TYPE
{
    VTYPE_UNKNOWN = 0,
    VTYPE_INT,
    VTYPE_INT64,
    VTYPE_FLOAT,
    VTYPE_DOUBLE,
    VTYPE_STRING,
    VTYPE_OBJECT,
    VTYPE_USERDATA,
}

/// <summary>
/// Number tags of the packed value format read by RuleReader (the low 5 bits of a tag byte):
/// 3..11 ints, 12..13 64-bit ints, 14..17 floats, 18..21 doubles, 22..26 points.
/// </summary>
public enum MSG_NUMBER_TYPE
{
    MSG_NUMBER_TRUE = 1,
    MSG_NUMBER_INT_0 = 3,
    MSG_NUMBER_INT_1 = 4,
    MSG_NUMBER_INT__1 = 5,
    MSG_NUMBER_INT8 = 6,
    MSG_NUMBER_INT16 = 7,
    MSG_NUMBER_INT32 = 8,
    MSG_NUMBER_UINT8 = 9,
    MSG_NUMBER_UINT16 = 10,
    MSG_NUMBER_UINT32 = 11,
    MSG_NUMBER_INT64 = 12,
    MSG_NUMBER_UINT64 = 13,
    MSG_NUMBER_FLOAT_0 = 14,
    MSG_NUMBER_FLOAT_1 = 15,
    MSG_NUMBER_FLOAT__1 = 16,
    MSG_NUMBER_FLOAT = 17,
    MSG_NUMBER_DOUBLE_0 = 18,
    MSG_NUMBER_DOUBLE_1 = 19,
    MSG_NUMBER_DOUBLE__1 = 20,
    MSG_NUMBER_DOUBLE = 21,
    MSG_NUMBER_ORIENT = 22,
    MSG_NUMBER_XZ = 23,
    MSG_NUMBER_XYZ = 24,
    MSG_NUMBER_XZO = 25,
    MSG_NUMBER_XYZO = 26,
}

/// <summary>
/// Damage value encodings, the low 3 bits of a call type byte read by RuleReader.
/// </summary>
public enum MSG_DAMAGE_TYPE
{
    MSG_DAMAGE_0 = 0,
    MSG_DAMAGE_1 = 1,
    MSG_DAMAGE_INT8 = 2,
    MSG_DAMAGE_INT16 = 3,
    MSG_DAMAGE_INT32 = 4,
    MSG_DAMAGE_UINT8 = 5,
    MSG_DAMAGE_UINT16 = 6,
}
