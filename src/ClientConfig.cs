/// <summary>
/// The versions that the remote client config offers.
/// </summary>
public class ClientConfig
{
    public int server_list_version;
    public int patch_version;
}
