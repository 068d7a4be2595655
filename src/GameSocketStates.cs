/// <summary>连接状态</summary>
public enum GameSocketStates
{
    /// <summary>
    /// The default (0) value: no connection.
    /// </summary>
    Disconnected,
    /// <summary>
    /// Attempt under way.
    /// </summary>
    Connecting,
    Connected,
}
