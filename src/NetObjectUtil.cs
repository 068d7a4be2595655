/// <summary>
/// Questions about net objects asked by scripts.
/// </summary>
public static class NetObjectUtil
{
    public static bool IsMainPlayer(NetObject obj)
    {
        return NetObjectManager.IsMainPlayer(obj);
    }
}
