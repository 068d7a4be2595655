/// <summary>
/// Columns of the buffer_rec record.
/// </summary>
public enum RoleBufferRecordRow
{
    BufferIndex = 0,
    BufferID = 1,
}
