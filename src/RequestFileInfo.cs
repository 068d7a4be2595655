/// <summary>
/// One patch zip of Patches.xml: file name, CRC32 (hex, empty when unchecked) and size in bytes.
/// </summary>
public class RequestFileInfo
{
    public string name;
    public string crc;
    public long size;
}
