/// <summary>
/// Game-wide actions raised from the UI.
/// </summary>
public static class EventHandle
{
    /// <summary>
    /// Drops the connection as an account change, so DisconnectedManager returns to the login state.
    /// </summary>
    public static void onLogout()
    {
        MonoBehaviourSingleton<DisconnectedManager>.Instance.DisconnectType = DisconnectedType.DisconnectedTypeChangeAccount;
        NetworkManager.Disconnect();
    }
}
