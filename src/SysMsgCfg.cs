/// <summary>
/// Where a server system message shows; ID is also its language key.
/// </summary>
public class SysMsgCfg
{
    public string ID;
    /// <summary>
    /// The CHAT_CHANNEL the message goes to.
    /// </summary>
    public int position;
}
